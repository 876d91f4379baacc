/*
 * Holds settings shared across the libraries. DEF_VALUE keeps version numbers, limits, ports,
 * well-known GUIDs and file names. UI_INI_CONFIG reads and writes per-model UI values in an INI
 * file. LicenseHandler keeps a process-wide license state in static fields: until SetLicense runs,
 * the feature is PROMOTION with capability NONE. A later SetLicense replaces any bits that
 * ClearLicense removed, so ClearLicense only lasts until the next SetLicense.
 */
using System;
using System.Linq;
using System.Text;



namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// The version numbers, default GUIDs and view/media/tile counts are public static but not
    /// readonly, so other code can change them at run time; the remaining values are readonly or
    /// const.
    /// </summary>
    public class DEF_VALUE
    {
        public DEF_VALUE()
        {
        }
        public static ushort MAJOR_VERSION = 2;
        public static ushort MINOR_VERSION = 10;
        public static ushort PATCH_VERSION = 5;
        public static readonly ushort ONETIME_SCHEDULE_BACKUP_MAX_PROCESS_CNT = 16;
        public static readonly ushort SCHEDULE_BACKUP_MAX_PROCESS_CNT = 4;
        /// <summary>
        /// The integer is formatted as 32 zero-padded digits, which Guid parses as hex, so 1 gives
        /// 00000000-0000-0000-0000-000000000001; the next three lines use 2, 3 and 4.
        /// </summary>
        public static System.Guid DEFAULT_MGMT_UID = new System.Guid(string.Format("{0:D32}", 1));
        public static System.Guid DEFAULT_SITE_UID = new System.Guid(string.Format("{0:D32}", 2));
        public static System.Guid DEFAULT_USER_GROUP_UID = new System.Guid(string.Format("{0:D32}", 3));
        public static System.Guid DEFAULT_USER_UID = new System.Guid(string.Format("{0:D32}", 4));
        public static System.Guid DEFAULT_CLIENTCONFIG_GUID = new System.Guid("ab012345678901234567890123456789");
        public static System.Guid DEFAULT_GISSERVER_GUID = new System.Guid("abc01234567890123456789012345678");
        public static System.Guid DEFAULT_RECORDINGSCHEDULE_ALWAYS = new System.Guid("6df74835f5ed42b9bf899092111672c0");
        public static System.Guid LOCAL_SYSTEM_GUID = System.Guid.Empty;

        public static readonly int EVENT_PLAYBACK_PRE_TIME = -5; // -5sec (if val is 5, is playback start time -5sec, 기본 Event Playback start time 을 -5sec 로 정의함)

        public static readonly ushort DEFAULT_REMOTE_PORT = 4510;
        /// <summary>Added to a request's sub-command to mark its response (007 SystemService).</summary>
        public const int MASK_RESPONSE = 0x8000;
        /// <summary>Capability of a unit that is kept out of the site tables (023 DataService removes it from them).</summary>
        public const ENTITY_CAPABILITY SITECONTENTS = ENTITY_CAPABILITY.DEACTIVATE;
        public static readonly ushort DEFAULT_REMOTE_SSL_PORT = 4512;
        public static readonly ushort DEFAULT_VMD_PORT = 19190;
        public static readonly ushort DEFAULT_VMG_PORT = 19191;
        public static readonly ushort DEFAULT_VMD_SSL_PORT = 19192;

        public static readonly ushort AUTOSCAN_SERVER_SM_PORT = 9055;
        public static readonly ushort AUTOSCAN_SERVER_MG_PORT = 9056;
        public static readonly ushort AUTOSCAN_SERVER_VMD_PORT = 9057;
        public static readonly ushort AUTOSCAN_SERVER_VMG_PORT = 9058;
        public static readonly ushort AUTOSCAN_SERVER_TS_PORT = 9079;
        public static readonly ushort AUTOSCAN_SERVER_VA_PORT = 9080;
        public static readonly ushort AUTOSCAN_CLIENT_MG_PORT = 9065;
        public static readonly ushort AUTOSCAN_CLIENT_VMD_PORT = 9066;
        public static readonly ushort AUTOSCAN_CLIENT_VMG_PORT = 9067;
        

        public static int MAX_VIEW_COUNT = 4;
        public static int MAX_MEDIA_COUNT = 132;
        public static int MAX_SCREEN_TILE_NUM = 132;
        public static readonly int MAX_SEQUENCE_LAYOUT_NUM = 256;
        public static readonly int MAX_TIMLINE_NUM = 132;        
        public static readonly int MAX_VIDEO_SIZE = 29200000;


        public static readonly int LOGIN_MASTER_SESSION = 0; // MasterLogin

        public static readonly ushort INIT_SM_UNIT_CNT = 13;                 // default SM_UNIT count to open media click thread.
        
        public static readonly string CERTIFICATION_FILENAME              = "MgCert.pfx";
        public static readonly string CERTIFICATION_FILENAME_NEW_TEMP     = "new_temp";       

        public static readonly string CERTIFICATION_FILENAME_RTSP    = "rtsp";
        public static readonly string CERTIFICATION_VMD_FILENAME          = "VMDCert.pfx";

        public static readonly string DDNS_URL = "ddns.vendor-ddns.example";

        public static readonly string AUDIO_FILENAME = "AudioFileListInformation.xml";

        public static readonly string RPL_SNF8010 = "C7SST";   
        public static readonly string RPL_PNF9010 = "C8WWT";
        public static readonly string RPL_XNF8010 = "D1SST";
        public static readonly string RPL_HCF8010 = "D4SST";
        public static readonly string RPL_QNF8010 = "D9SSV";
        public static readonly string RPL_QNF9010 = "E3VVV";
        public static readonly string RPL_XNF9010 = "E5VVT";
    }

    /// <summary>
    /// Keeps string settings in a file named from the current model type plus "_UIConfig.ini"
    /// inside the DB path; the viewer or section name is used as the INI section.
    /// </summary>
    public class UI_INI_CONFIG
    {
        /// <summary>
        /// Profile calls go to the managed PrivateProfile (UTF-8 files), which also runs on Mono.
        /// </summary>
        private static int GetPrivateProfileString(
        string section,
        string key,
        string def,
        System.Text.StringBuilder retVal,
        int size,
        string path) => PrivateProfile.GetPrivateProfileString(section, key, def, retVal, size, path);

        /// <summary>
        /// Forwards to the managed PrivateProfile writer, and SetIniValue passes its return value
        /// back unchanged.
        /// </summary>
        private static long WritePrivateProfileString(
        string section,
        string key,
        string val,
        string path) => PrivateProfile.WritePrivateProfileString(section, key, val, path);

        /// <summary>
        /// The path is rebuilt on every call, so a change of model type or DB path redirects later
        /// writes; unlike GetInitValue, this method lets exceptions through.
        /// </summary>
        public static long SetIniValue(string strViewer, string strKey, string value)
        {
            string strMgrType = CommUtil.GetModelType().ToString();

            String strPath = System.IO.Path.Combine(CommUtil.GetDBPath(), strMgrType + "_UIConfig.ini");
            return WritePrivateProfileString(strViewer, strKey, value, strPath);
        }

        /// <summary>
        /// Passes "" as the default for a missing key and trims surrounding whitespace. Any
        /// exception is traced and returned as "", so a caller cannot tell a failure from an empty
        /// value.
        /// </summary>
        public static String GetInitValue(string strSection, string strKey)
        {
            try
            {
                string strMgrType = CommUtil.GetModelType().ToString();

                String strPath = System.IO.Path.Combine(CommUtil.GetDBPath(), strMgrType + "_UIConfig.ini");
                // The 2000-character capacity is also passed as the size limit for the value read.
                System.Text.StringBuilder sb = new System.Text.StringBuilder(2000);
                try
                {
                    GetPrivateProfileString(strSection, strKey, "", sb, sb.Capacity, strPath);
                }
                catch (Exception _e)
                {
                    System.Diagnostics.Trace.WriteLine("[EXCEPTION] INI_VALUE.GetInitValue : " + _e.Message);
                    return "";
                }
                return sb.ToString().Trim();
            }
            catch (Exception _e)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] INI_VALUE.GetInitValue(2) : " + _e.Message);
                return "";
            }
        }

    }

    /// <summary>
    /// The feature ID and capability flags live in static fields with no locking, and every caller
    /// in the process shares them.
    /// </summary>
    public static class LicenseHandler
    { 
        static LICENSE_FEATURE_ID m_nFeatureID = LICENSE_FEATURE_ID.PROMOTION;
        static LICENSE_CAP m_nCapability = LICENSE_CAP.NONE;

        /// <summary>
        /// Stores the feature ID and replaces the whole capability set. NO_LICENSE clears it, while
        /// PROMOTION and any unlisted ID take nCapability as given. ENTERPRISE and CUSTOMIZE OR
        /// nCapability into a fixed bundle, so the caller's bits are added but never removed.
        /// </summary>
        public static void SetLicense(LICENSE_FEATURE_ID nFeatureID, LICENSE_CAP nCapability)
        {
            m_nFeatureID = nFeatureID;

            switch(nFeatureID)
            {
                case LICENSE_FEATURE_ID.NO_LICENSE:
                    {
                        m_nCapability = LICENSE_CAP.NONE;
                    }
                    break;

                case LICENSE_FEATURE_ID.PROMOTION:
                    {
                        m_nCapability = nCapability;
                    }
                    break;

                case LICENSE_FEATURE_ID.ENTERPRISE:
                    {
                        m_nCapability = LICENSE_CAP.PROMOTION
                                        | LICENSE_CAP.SEQUENCE_VIEW | LICENSE_CAP.IMPACT_ANALYSIS | LICENSE_CAP.FORENSIC_SEARCH

                                        | LICENSE_CAP.SSM_TC10_4

                                        | nCapability;
                    }
                    break;

                case LICENSE_FEATURE_ID.CUSTOMIZE:
                    {
                        // CUSTOMIZE grants a larger fixed bundle than ENTERPRISE: it adds the
                        // AIOTANAL flags, IMPORT_CONFIG, FIXED_SITE, the 8/16/32 TC10 tiers and
                        // FRIENDLY_UPGRADE.
                        m_nCapability = LICENSE_CAP.PROMOTION
                                        | LICENSE_CAP.AIOTANAL_ANPR | LICENSE_CAP.AIOTANAL_PEOPLECOUNT | LICENSE_CAP.AIOTANAL_QUEUE | LICENSE_CAP.AIOTANAL_FIREDETECTION | LICENSE_CAP.AIOTANAL_LOITERING_DETECTION
                                        | LICENSE_CAP.SEQUENCE_VIEW | LICENSE_CAP.IMPACT_ANALYSIS | LICENSE_CAP.FORENSIC_SEARCH

                                        // for Enterprise
                                        | LICENSE_CAP.IMPORT_CONFIG | LICENSE_CAP.FIXED_SITE

                                        | LICENSE_CAP.SSM_TC10_8 | LICENSE_CAP.SSM_TC10_16 | LICENSE_CAP.SSM_TC10_32

                                        // for Enterprise who change min server system from linux to windows server.
                                        | LICENSE_CAP.FRIENDLY_UPGRADE
                                        | nCapability;
                    }
                    break;

                default:
                    {
                        m_nCapability = nCapability;
                    }
                    break;
            }
        }

        /// <summary>
        /// Only when the given feature is SSM_TC10, removes TRANSCODER and the given bits from the
        /// current capabilities. Other IDs change nothing, and the stored feature ID is never
        /// updated here.
        /// </summary>
        public static void ClearLicense(LICENSE_FEATURE_ID nFeatureID, LICENSE_CAP nCapability)
        {
            if (nFeatureID == LICENSE_FEATURE_ID.SSM_TC10)
            {
                // OEM TC license feature is handled separately .
                m_nCapability &= ~(LICENSE_CAP.TRANSCODER | nCapability);
            }
        }

        /// <summary>
        /// Returns true only when every requested bit is set. After an ENTERPRISE SetLicense,
        /// asking for SEQUENCE_VIEW | FORENSIC_SEARCH succeeds. Adding AIOTANAL_ANPR fails unless
        /// that bit came in through nCapability.
        /// </summary>
        public static Boolean CheckActivation(LICENSE_CAP nCapability)
        {
            if((m_nCapability & nCapability) == nCapability)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the ID last stored by SetLicense, or PROMOTION if SetLicense has not run.
        /// </summary>
        public static LICENSE_FEATURE_ID GetLicenseFeatureID()
        {

            return m_nFeatureID;
        }

    }
}
