// Stand-in for cylerelLicensing.dll, the client of Cylerel's licence server. That server cannot be
// reached from here, so this stand-in refuses every request: it makes and accepts no key, and no
// call passes the check.
namespace cylerelLicensing
{
    /// <summary>
    /// Outcome of a licence request. OK and Success are the same value; callers test either name.
    /// </summary>
    public enum LicensingResult
    {
        OK = 0,
        Success = OK,
        NotLicensed = 1
    }
}

namespace cylerel.Licensing
{
    /// <summary>
    /// Asks the licence server for a licence of one application version.
    /// </summary>
    public class Licensing
    {
        public Licensing(int applicationId, byte major, byte minor, byte build, byte revision)
        {
        }

        /// <summary>
        /// Requests a licence for the application. The licence server is absent, so the request
        /// is always refused.
        /// </summary>
        /// <param name="silent">True when no dialog may be shown (command-line use).</param>
        public cylerelLicensing.LicensingResult ObtainLicense(bool silent)
        {
            return cylerelLicensing.LicensingResult.NotLicensed;
        }
    }
}
