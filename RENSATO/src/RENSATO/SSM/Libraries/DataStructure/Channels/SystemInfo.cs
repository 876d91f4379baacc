/*
 * Console-wide configuration of type SYSTEM_INFO with a fixed name. It holds display, decoding,
 * recording, event, sound and monitor options as public fields with their defaults. The
 * constructor fills all eight Monitor slots and then adjusts the first five. It also enables DDNS
 * when CommUtil returns 2 for "COMMON"/"SMSelectedType".
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class SystemInfo : BaseConfig
    {
        public String m_strVersion            = "";

        public bool m_bMulticast;
        public bool m_bUseDDNS;
        public bool m_bViewCamName2;
        public bool m_bFullScreen;
        public bool m_bKeepLastEnvironment;
        public bool m_bAtuoSequence;
        public int m_nAutoLock;
        public int m_nAutoLockType;
        public LANGUAGE_TYPE m_nLanguage              = LANGUAGE_TYPE.ENGLISH;
        public bool m_bViewIPAddress                  = true;
        public DATE_FORMAT_TYPE m_nDateFormat         = DATE_FORMAT_TYPE.YYYYMMDD;
        public TIME_FORMAT_TYPE m_nTimeFormat         = TIME_FORMAT_TYPE.HHMMSS;
        public bool m_bShowCapturePath;
        public bool m_bShowRecordPath;
        public bool m_bFullScreenShowTimeLine         = true;
        public bool m_bSecBackupPassword;
        public bool m_bUseDigitSignature;
        public String m_strCapturePath                = "";
        public String m_strRecordPath                 = "";
        public int m_nRecordDuration                  = 10;
        public int m_nRecordMinFreeSpace              = 2;
        public RECORD_FILE_TYPE m_nRecFileType        = RECORD_FILE_TYPE.SEC;
        public String m_strVideoSummaryPath           = "";

        public CONTROLLER_MODEL m_nControllerModel;
        public bool m_bControllerEnable;
        public DISPLAY_OSD_TYPE m_nDisplayOSD         = DISPLAY_OSD_TYPE.CAMERA_NAME;
        public bool m_bDisplayIVRule;

        public bool m_bEnableMiniMapMode;
        public MINIMAP_POSITION m_nMiniMapPos;
        public float m_fMiniMapSizeRatio              = 0.5f;
        public bool m_bKeepAspectRatio = true;

        public bool m_bMediaCloseInSingle;
        public bool m_bUseCUDADecoder;
        public bool m_bUseQuickSyncDecoder;
        public int m_nFullDecChannel                  = 64;
        public int m_nHighProfileTileWidth            = 160;
        public int m_nHighProfileTileHeight            = 120;

        public int m_nDeblockingChannel               = 16;
        public int m_nCudaDecChannelCnt               = 16;
        /// <summary>
        /// The CUDA and IQS decoder minimum resolutions both default to 1920x1080, and each
        /// decoder's channel count defaults to 16.
        /// </summary>
        public System.Drawing.Size  MinimumResolutionForCudaDec           = new System.Drawing.Size(1920, 1080);
        public int m_nIQSDecChannelCnt                = 16;
        public System.Drawing.Size  MinimumResolutionForIQSDec            = new System.Drawing.Size(1920, 1080);
        public int m_nBufferingSec                    = 100;

        public bool PreferPerformanceForVideo         = true;
        public bool KeepVideoUniformity               = true;

        public bool m_bEventMapLink;
        public bool m_bEventMoveMapIcon;
        public bool m_bEventGISMapLink;

        public int m_nInstantDiscardDuration;
        public int m_nNewEventDiscardTime;
        public int m_nInstantAutoRecord;
        public int m_nInstantLocation;
        public int m_nInstantSize;

        public int m_nSeqPlayPreTime                  = 30;
        public int m_nSeqPlayPostTime                 = 30;

        public int m_nEventSingleMode;
        public bool m_bEventSingleScreenAllCamera;
        public String m_strSoundFileName                = "";
        public SOUND_LOOP_TYPE m_nSoundLoopType         = SOUND_LOOP_TYPE.ONCE;

        public bool m_bUseInstantViewer                 = true;
        public int m_nInstantViewerCount                = 1;

        public bool m_bDisplayIVResult;
        public bool m_bUseDocking;

        /// <summary>
        /// The array initializer creates eight null slots, which the constructor fills.
        /// </summary>
        public Monitor[] m_Monitor                      = new Monitor[8];
        public int m_nInstantPlayDuration               = 60;
        public PRINT_FORMAT_TYPE m_nPrintFormat         = PRINT_FORMAT_TYPE.HD1280X720;
        public int m_nUseLowVideoUID                    = 16;
        public int m_nInstantPlayPreTime                = 30;
        public int EventPriority = 7;
        
        // 재연결시 카메라 보임 여부
        public bool m_bViewDisconnectedCamera = true;

        public Dictionary<UInt32, string> m_dicConfirmTypeItem = new Dictionary<UInt32, string>();

        public SystemInfo()
        {
            m_Uuid = Guid.Empty;
            m_nConfigType = CONFIGURATION_TYPE.SYSTEM_INFO;
            m_strName = "SSM ConsoleStudio";
            // The null check fills each of the eight slots once, giving m_nIndex values 1 to 8 in
            // place of the Monitor default of 1.
            for (int i = 0; i < m_Monitor.Length; ++i)
            {
                if (m_Monitor[i] == null)
                {
                    m_Monitor[i] = new Monitor();
                    m_Monitor[i].m_nIndex               = i + 1;
                }
            }
            // Monitors 1 and 2 map to monitor indexes 1 and 2, and monitors 3 and 4 are disabled.
            // Tile limits become 64, 36, 0 and 0 for monitors 1 to 4. Monitors 6 to 8 keep the
            // defaults: enabled, monitor index 1 and 25 tiles.
            m_Monitor[0].m_nMonitorIndex = 1;
            m_Monitor[1].m_nMonitorIndex = 2;
            m_Monitor[2].m_bEnable = false;
            m_Monitor[3].m_bEnable = false;

            m_Monitor[0].m_nMaxTile = 64;
            m_Monitor[1].m_nMaxTile = 36;
            m_Monitor[2].m_nMaxTile = 0;
            m_Monitor[3].m_nMaxTile = 0;
            // Caps the fifth monitor at 16 tiles, or at DEF_VALUE.MAX_SCREEN_TILE_NUM when that
            // value is smaller.
            m_Monitor[4].m_nMaxTile = DEF_VALUE.MAX_SCREEN_TILE_NUM < 16 ? DEF_VALUE.MAX_SCREEN_TILE_NUM : 16;

            // Only the exact value 2 turns DDNS on; any other value leaves m_bUseDDNS at false.
            if (CommUtil.GetRegIntValueEx("COMMON", "SMSelectedType") == 2)
            {
                m_bUseDDNS = true;
            }
        }

        /// <summary>
        /// MemberwiseClone copies field values only, so the clone's m_Monitor array, its Monitor
        /// objects and m_dicConfirmTypeItem are the same instances as the original's.
        /// </summary>
        public SystemInfo Copy()
        {
            return (SystemInfo)this.MemberwiseClone();
        }

        /// <summary>
        /// Per-monitor settings: a 1-based slot index, an enabled flag, the monitor it maps to, a
        /// tile limit, and a GUID sequence with its duration.
        /// </summary>
        public class Monitor
        {
            public int          m_nIndex;
            public bool         m_bEnable;
            public int          m_nMonitorIndex;
            public int          m_nMaxTile;
            public int          m_nSequenceDuration;
            public List<Guid>   m_lstSequence;

            /// <summary>
            /// Defaults are slot and monitor index 1, enabled, sequence duration 10, 25 tiles and
            /// an empty sequence list; SystemInfo then overrides these per slot.
            /// </summary>
            public Monitor()
            {
                m_nIndex             = 1;
                m_bEnable            = true;
                m_nMonitorIndex      = 1;
                m_nSequenceDuration  = 10;
                m_nMaxTile           = 25;
                m_lstSequence        = new List<Guid>();
            }
        }
    }
}
