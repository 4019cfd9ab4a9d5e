
/*
 * Internal contract: one method taking file paths and Options, returning a bool.
 */
namespace cylerel.WaveSpotting
{
    internal interface IWaveSpotterImpl
    {
        bool Spot(string[] files, Options options);
    }
}
