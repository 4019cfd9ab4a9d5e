namespace cylerel.WaveSpotting
{
    /// <summary>
    /// The editors' spot listeners; each reads the Generic messages from its own mailslot.
    /// </summary>
    public class Reaper : Generic
    {
        protected override string MailslotName { get { return @"\\.\mailslot\cylerel\WaveSpotter\Reaper"; } }
    }

    public class ProTools : Generic
    {
        protected override string MailslotName { get { return @"\\.\mailslot\cylerel\WaveSpotter\ProTools"; } }
    }

    public class Cubase : Generic
    {
        protected override string MailslotName { get { return @"\\.\mailslot\cylerel\WaveSpotter\Cubase"; } }
    }

    public class Nuendo : Generic
    {
        protected override string MailslotName { get { return @"\\.\mailslot\cylerel\WaveSpotter\Nuendo"; } }
    }
}
