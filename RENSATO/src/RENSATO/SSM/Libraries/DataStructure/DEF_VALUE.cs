/*
 * Holds process-wide default values: version numbers, backup process limits, fixed GUIDs, default
 * and autoscan port numbers, display and layout limits, and certificate and settings file names.
 * Every member is static, so reads go straight to the class. The GUID fields and the view, media
 * and tile counts are not readonly, so an assignment anywhere changes the value every later reader
 * sees.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public class DEF_VALUE
    {
        /// <summary>
        /// Major, minor and patch parts of the version number, kept as three separate 16-bit
        /// values.
        /// </summary>
        public static readonly UInt16 MAJOR_VERSION = 2;
        public static readonly UInt16 MINOR_VERSION = 10;
        public static readonly UInt16 PATCH_VERSION = 9;

        public static readonly UInt16 ONETIME_SCHEDULE_BACKUP_MAX_PROCESS_CNT = 16;
        public static readonly UInt16 SCHEDULE_BACKUP_MAX_PROCESS_CNT = 4;

        /// <summary>
        /// Formatting the number with D32 pads it with zeros to 32 digits, which the Guid
        /// constructor parses as 32 hex digits. For 1 this gives
        /// 00000000-0000-0000-0000-000000000001, and the next three lines give the same pattern
        /// ending in 2, 3 and 4.
        /// </summary>
        public static Guid DEFAULT_MGMT_UID = new Guid(String.Format("{0:D32}", 1));
        public static Guid DEFAULT_SITE_UID = new Guid(String.Format("{0:D32}", 2));
        public static Guid DEFAULT_USER_GROUP_UID = new Guid(String.Format("{0:D32}", 3));
        public static Guid DEFAULT_USER_UID = new Guid(String.Format("{0:D32}", 4));
        /// <summary>
        /// Built from fixed 32-digit hex literals; a malformed literal here would throw when the
        /// class is first initialized.
        /// </summary>
        public static Guid DEFAULT_CLIENTCONFIG_GUID = new Guid("ab012345678901234567890123456789");
        public static Guid DEFAULT_GISSERVER_GUID = new Guid("abc01234567890123456789012345678");
        public static Guid DEFAULT_RECORDINGSCHEDULE_ALWAYS = new Guid("6df74835f5ed42b9bf899092111672c0");

        public static Guid LOCAL_SYSTEM_GUID = Guid.Empty;

        public static readonly UInt16 DEFAULT_REMOTE_PORT = 4510;
        public static readonly UInt16 DEFAULT_REMOTE_SSL_PORT = 4512;
        public static readonly UInt16 DEFAULT_VMD_PORT = 19190;
        public static readonly UInt16 DEFAULT_VMG_PORT = 19191;
        public static readonly UInt16 DEFAULT_VMD_SSL_PORT = 19192;

        public static readonly UInt16 AUTOSCAN_SERVER_SM_PORT = 9055;
        public static readonly UInt16 AUTOSCAN_SERVER_MG_PORT = 9056;
        public static readonly UInt16 AUTOSCAN_SERVER_VMD_PORT = 9057;
        public static readonly UInt16 AUTOSCAN_SERVER_VMG_PORT = 9058;
        public static readonly UInt16 AUTOSCAN_SERVER_TS_PORT = 9079;
        public static readonly UInt16 AUTOSCAN_SERVER_VA_PORT = 9080;

        /// <summary>
        /// Each client autoscan port is the server port for the same role plus 9, for example MG
        /// 9056 and 9065.
        /// </summary>
        public static readonly UInt16 AUTOSCAN_CLIENT_MG_PORT = 9065;
        public static readonly UInt16 AUTOSCAN_CLIENT_VMD_PORT = 9066;
        public static readonly UInt16 AUTOSCAN_CLIENT_VMG_PORT = 9067;

        public static int MAX_VIEW_COUNT = 4;
        public static int MAX_MEDIA_COUNT = 132;
        /// <summary>
        /// 131 : Media, 1 : FavoritesPage 
        /// 1 Monitor Page cell is equal 13 data in monitor page
        /// </summary>
        public static int MAX_SCREEN_TILE_NUM = 132;
        public static readonly int MAX_SEQUENCE_LAYOUT_NUM = 256;
        public static readonly int MAX_TIMLINE_NUM = 132;
        public static readonly int MAX_VIDEO_SIZE = 29200000;	// can receive except image data
        public static readonly int LOGIN_MASTER_SESSION = 0;
        public static readonly ushort INIT_SM_UNIT_CNT = 13;
        /// <summary>
        /// Certificate names are bare file names with no directory part.
        /// </summary>
        public static readonly string CERTIFICATION_FILENAME = "MgCert.pfx";
        public static readonly string CERTIFICATION_FILENAME_NEW_TEMP = "new_temp";
		public static readonly string CERTIFICATION_FILENAME_RTSP = "rtsp";
        public static readonly string CERTIFICATION_VMD_FILENAME = "VMDCert.pfx";
		public static readonly string DDNS_URL = "dyndns.vendor.example";
		public static readonly string AUDIO_FILENAME = "AudioFileListInformation.xml";
    }
}
