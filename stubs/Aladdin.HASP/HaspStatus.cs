// Stand-in for the HASP licence API (Aladdin.HASP, not served): the result codes.
// StatusOk is the one 026 TrialLicenseActivator tests for; the stand-in never returns it.
namespace Aladdin.HASP
{
    public enum HaspStatus
    {
        StatusOk = 0,
        NoLicenceService = 1,
    }
}
