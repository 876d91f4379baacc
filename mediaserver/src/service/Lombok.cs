/*
 * Holds one process-wide set of device, recorder and media services behind static accessors. The
 * private constructor builds all three when the static field is first initialized. start and stop
 * drive only the recorder service and log before and after.
 */
using mediaserver.weldelor.log;
using mediaserver.service.media;

namespace mediaserver.service {
    public class Lombok {
        public static DeviceService device_service {
            get {
                return _lombok._ds;
            }
        }

        public static RecorderService recorder_service {
            get {
                return _lombok._rs;
            }
        }

        public static MediaService media_service {
            get {
                return _lombok._ms;
            }
        }

        public Log log {
            get {
                return _log;
            }
        }

        /// <summary>
        /// Created once by the static initializer, so the static accessors, start and stop all
        /// share the same services.
        /// </summary>
        private static readonly Lombok _lombok = new Lombok();

        Log _log;

        readonly DeviceService _ds;
        readonly RecorderService _rs; 
        readonly MediaService _ms;

        private Lombok() {
            _log = Logs.GET(this.GetType());

            _ds = new DeviceService();
            _rs = new RecorderService(); 
            _ms = new MediaService();
        }

        /// <summary>
        /// Of the three services only the recorder is started here; the device and media services
        /// exist from construction without a start call.
        /// </summary>
        public static void start() {
            _lombok._log.info("start");

            _lombok._rs.start();

            _lombok._log.info("start complete");
        } 

        /// <summary>
        /// Mirrors start: only the recorder service is stopped.
        /// </summary>
        public static void stop() {
            _lombok._log.info("stop");

            _lombok._rs.stop();

            _lombok._log.info("stop complete");
        }
    }
}
