// Stand-in for the HASP licence API (Aladdin.HASP, not served; no licence service or key
// runtime exists here). Holds only what 026 TrialLicenseActivator calls. It always refuses:
// no update is applied, no key is made and no check passes.
using System.Diagnostics;

namespace Aladdin.HASP
{
    public static class Hasp
    {
        /// <summary>
        /// Refuses every licence update; the acknowledgement is left as it came in.
        /// </summary>
        public static HaspStatus Update(string updateData, ref string acknowledgeData)
        {
            Trace.WriteLine("[HASP stand-in] update of " + (updateData ?? "").Length + " characters refused: " + HaspStatus.NoLicenceService);
            return HaspStatus.NoLicenceService;
        }
    }
}
