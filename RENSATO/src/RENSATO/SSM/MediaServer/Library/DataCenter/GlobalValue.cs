/*
 * Holds process-wide static settings and state for the media server: identity uuids, peer and
 * locale strings, failover status, limits read through SystemConfig, file paths and the current
 * license. Most members are plain static fields with no locking; only ManagementServerReady is
 * read and written under its own lock and logs each change. The readonly config-backed values are
 * read once, when the type is first initialised.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using mediaserver.weldelor.log;
using Log = mediaserver.weldelor.log.Log;
using System;
using System.Globalization;
using System.IO;

namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    public class GlobalValue
    {
        private static readonly Log log = Logs.GET(typeof(GlobalValue));

        public static Guid RecordingServerUuid = Guid.Empty;
        public static Guid MediaGatewayUuid = Guid.Empty;
        public static Guid ManagementServerUuid = Guid.Empty;
        public static string ManagementServerVersion = "";

        public static string MediaServerPeerAddress;

        public static string MediaGatewayPassword = "";

        public static string SystemLocale = "";

        /// <summary>
        /// A fixed en-US culture, independent of both the machine's culture and SystemLocale.
        /// </summary>
        public static readonly CultureInfo CultureInfoConfig = CultureInfo.CreateSpecificCulture("en-US");

        public static string SunapiServerName = "SSM-NVR";


        #region ManagementServerReady
        private static bool _managementServerReady = false;
        private static object _managementServerReadyLock = new object();

        public static bool ManagementServerReady
        {
            get
            {
                lock (_managementServerReadyLock)
                {
                    return _managementServerReady;
                }
            }

            set
            {
                lock (_managementServerReadyLock)
                {
                    // Setting the same value again does nothing and logs nothing; only a real
                    // change, such as false -> true, is logged with the old and new values.
                    if (_managementServerReady != value)
                    {
                        log.info(String.Format("ManagementServer Ready Status Changed! {0} -> {1}", _managementServerReady, value));
                        _managementServerReady = value;
                    }
                }
            }
        }
        
        #endregion

        #region FailoverStatus
        public static FAILOVER_STATUS FailoverStatus = RENSATO.SSM.Libraries.DataStructure.FAILOVER_STATUS.ACTIVE;
        public static bool FailoverConfig = false;
        #endregion


        /// <summary>
        /// Read through SystemConfig once at type initialisation, so later config changes do not
        /// reach this field while the process runs.
        /// </summary>
        public static readonly int MAX_ALLOWED_CHANNEL_COUNT = SystemConfig.GetValue("MAX_ALLOWED_CHANNEL_COUNT",3000);

        /// <summary>
        /// This relative path resolves against the current directory when handed to file APIs,
        /// unlike SOUND_FILE_PATH, which is anchored to the application base directory.
        /// </summary>
        public static readonly string WEB_SERVER_CERT_FILE_PATH = @"WebServerCert\MSCert.pfx";
        public static readonly string DEVICE_CERT_FILE_PATH = "DeviceCert.pfx";

        public static readonly string LowRecProfileName = "Live4NVR";
        public static readonly string OldLowRecProfileName = "Low4SSM";

        public static readonly string FREE_LICENSE_FEATURE = "20100";

        public static readonly string SOUND_FILE_PATH = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Talk");

        /// <summary>
        /// Like MAX_ALLOWED_CHANNEL_COUNT, this is fixed once the type has initialised.
        /// </summary>
        public static readonly int MaxRegistrableChannel = SystemConfig.GetValue("MAX_REC_CH",328);
        // 1 turns on the auto logout timer of the media server (006 ServiceConfig); config.ini AutoLogoutEnable.
        public static readonly int AutoLogoutEnable = SystemConfig.GetValue("AutoLogoutEnable", 0);

        public static readonly bool USE_ID_ENCRYPTION = true;

        public static LicenseV2 License = new LicenseV2();

        /// <summary>
        /// Both limits read the current License on every access, so assigning a new License changes
        /// them at once.
        /// </summary>
        public static int MaxLicenseChannel
        {
            get
            {
                return License.licenseChannel;
            }
        }
        public static int MaxRecordingChannel
        {
            get
            {
                return License.maxRecordingChannel;
            }
        }
        public static double MediaRecvBytesMBPS = 0;
        public static double MediaSendBytesMBPS = 0;
    }
}
