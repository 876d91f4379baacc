// Device auto-scan (discovery) answerer that SunapiWebServer starts and stops. Its port and
// request form are not in the repository (Datastructure/SUNAPI_DATA_PACKET.cs is the only trace),
// so this keeps only the start/stop state the callers use and answers nothing.
namespace SunapiServerWeb
{
    public class AutoScanServer
    {
        private static readonly AutoScanServer _instance = new AutoScanServer();
        private bool _started;

        public static AutoScanServer getInstance()
        {
            return _instance;
        }

        public void Start()
        {
            _started = true;
        }

        public void Stop()
        {
            _started = false;
        }
    }
}
