/*
 * Defines the message payload classes built on BaseCommand. Most of their fields carry
 * MessageDistributor tags marking them as Command or Result data, and JsonProperty names that set
 * their JSON keys. IVRuleInfo bundles one rule configuration: line, area and motion rule lists,
 * two size-filter entries, a full-view entry and a sensitivity step. CfgImport, CfgExport and
 * SwUpgrade each pair a stored path with a FileName property that exposes only its last segment
 * and a FileSize property. CfgImport and SwUpgrade read FileSize from disk when the file exists.
 * EventInfo is a plain settings holder outside BaseCommand with defaults for priority, colour and
 * use.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    // 촬영 룰 정보
    [Serializable]
    public class IVRuleInfo : BaseCommand
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Command")]
        public uint m_nCommand;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Activate")]
        public bool m_bActivated;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("FullViewSet")]
        public bool m_bFullViewSet;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("SizeFilterSet")]
        public bool m_bSizeFilterSet;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("LineObjectList")]
        public List<RuleObject> m_lstLineObj = new List<RuleObject>();
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("AreaObjectList")]
        public List<RuleObject> m_lstAreaObj = new List<RuleObject>();
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MotionObjectList")]
        public List<RuleObject> m_lstMotionObj = new List<RuleObject>();
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("SizeObjectList")]
        public RuleSizeObject[] m_arrSizeObj = new RuleSizeObject[2];
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("FullObjectList")]
        public RuleFullObject m_FullObj = new RuleFullObject();
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("SensitivityList")]
        public RuleSensitivity m_Sensitivity = new RuleSensitivity();

        /// <summary>
        /// 클래스 생성자.
        /// 초기화 작업을 수행한다.
        /// </summary>
        public IVRuleInfo()
        {
            // Allocating the array only creates two null slots, so this loop is what makes
            // m_arrSizeObj[0] and [1] usable right after construction.
            for (int i = 0; i < m_arrSizeObj.Length; i++)
            {
                m_arrSizeObj[i] = new RuleSizeObject();
            }
        }

        /// <summary>
        /// 현재 개체에 대한 복제본을 만든다.
        /// </summary>
        /// <returns></returns>
        public IVRuleInfo Copy()
        {
            // MemberwiseClone copies only the top level, so the three lists, the size array,
            // m_FullObj and m_Sensitivity stay shared: adding a point to a RuleObject in the copy
            // also changes the original.
            return (IVRuleInfo)this.MemberwiseClone();
        }

        /// <summary>
        /// One rule entry; the same type is used for the line, area and motion lists, which tell
        /// the entries apart only by the list they sit in and by m_nType.
        /// </summary>
        [Serializable]
        public class RuleObject
        {
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Enable")]
            public bool m_bEnable;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("ID")]
            public int m_nID;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Type")]
            public IV_RULE_TYPE m_nType;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("DetectType")]
            public IV_RULE_DETECT_TYPE m_DetectRule;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Polygon")]
            public int m_nPolygon;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("PointList")]
            public List<POINT> m_lstPoint = new List<POINT>();
        }

        /// <summary>
        /// Settings for the single full-view rule, held once in m_FullObj rather than in a list.
        /// </summary>
        [Serializable]
        public class RuleFullObject
        {
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Enable")]
            public bool m_bEnable;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Type")]
            public IV_RULE_TYPE m_nType;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("DetectRule")]
            public IV_RULE_DETECT_TYPE m_DetectRule;
        }

        [Serializable]
        public class RuleSensitivity
        {
            /// <summary>
            /// Starts at 3, so a fresh IVRuleInfo sends step 3 unless the caller changes it.
            /// </summary>
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Step")]
            public int m_nStep = 3;
        }

        /// <summary>
        /// One size-filter entry; its blob width and height are plain ints with no range check
        /// here.
        /// </summary>
        [Serializable]
        public class RuleSizeObject
        {
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Enable")]
            public bool m_bEnable;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Type")]
            public IV_RULE_TYPE m_nType;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("SizeFilterType")]
            public int m_nSizeFilterType;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("BlobWidth")]
            public int m_nBlobWidth;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("BlobHeight")]
            public int m_nBlobHeight;
        }
    }

    // EmoCapture로 부터 Config파일을 Import하기 위한 정보
    [Serializable]
    public class CfgImport : BaseCommand
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ChannelType")]
        public CHANNEL_TYPE m_nChannelType;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ConfigType")]
        public CONFIG_TYPE m_nConfigType;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Progress")]
        public UInt32 m_nProgress;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("NetworkSetting")]
        public bool m_bNetSetting;
        /// <summary>
        /// These two flags have neither a MessageDistributor tag nor a JsonProperty name, unlike
        /// the fields above them.
        /// </summary>
        public bool IsLocalServer;
        public bool IsClusteringMode;
        /// <summary>
        /// Fallback for FileSize, used only when m_strFileName is non-empty but names no existing
        /// file.
        /// </summary>
        public UInt32 m_nFileSize;
        /// <summary>
        /// Holds the full path as given to the FileName setter; the getter trims it, so setting
        /// "C:\\cfg\\a.cfg" and reading back gives "a.cfg" while this field keeps the whole path.
        /// </summary>
        public String m_strFileName = "";
        [MessageDistributor(MessageType.Command)]
        public String FileName
        {
            get
            {
                // Keeps only the text after the last backslash or slash, so "C:\\cfg\\a.cfg" and
                // "/cfg/a.cfg" give "a.cfg". With neither, the +1 keeps the whole string.
                // Null or empty gives "".
                if ((m_strFileName == null) || (m_strFileName.Length == 0)) return "";
                else return m_strFileName.Substring(m_strFileName.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            }
            // Stores the value unchanged, directory part included, so file checks in FileSize use
            // the full path.
            set { m_strFileName = value; }
        }
        [MessageDistributor(MessageType.Command)]
        public UInt32 FileSize
        {
            get
            {
                // An empty path gives 0 even if FileSize was set earlier: after FileSize = 500
                // with m_strFileName "", the read still returns 0.
                if ((m_strFileName == null) || (m_strFileName.Length == 0)) return 0;
                // The file is opened on every read of FileSize when it exists; otherwise the value
                // passed to the setter, kept in m_nFileSize, is returned. A locked file makes the
                // FileStream constructor throw. The length is cast unchecked, so a file of 4 GiB
                // or more wraps to a smaller value.
                if (!File.Exists(m_strFileName)) return m_nFileSize;
                FileStream fs = new FileStream(m_strFileName, FileMode.Open, FileAccess.Read);
                UInt32 nSize = (UInt32)fs.Length;
                fs.Close(); return nSize;
            }
            set { m_nFileSize = value; }
        }
    }

    // Config파일을 Export하기 위한 정보
    [Serializable]
    public class CfgExport : BaseCommand
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ChannelType")]
        public CHANNEL_TYPE m_nChannelType;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Progress")]
        public UInt32 m_nProgress;
        /// <summary>
        /// Unlike CfgImport and SwUpgrade, this value is never replaced by a size read from disk.
        /// </summary>
        public UInt32 m_nFileSize;
        public String m_strFileName = "";
        [MessageDistributor(MessageType.Command)]
        public String FileName
        {
            get
            {
                // Same rule as CfgImport.FileName: only the text after the last backslash or
                // slash is exposed.
                if ((m_strFileName == null) || (m_strFileName.Length == 0)) return "";
                else return m_strFileName.Substring(m_strFileName.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            }
            set { m_strFileName = value; }
        }
        [MessageDistributor(MessageType.Command)]
        public UInt32 FileSize
        {
            // Returns only what was last set; no file is opened here.
            get { return m_nFileSize; }
            set { m_nFileSize = value; }
        }
    }

    // Config를 초기화하기 위한 정보
    [Serializable]
    public class CfgInitilize : BaseCommand
    {
        /// <summary>
        /// None of these fields carries a MessageDistributor tag or JsonProperty name.
        /// </summary>
        public UNIT_TYPE m_nUnitType;
        public CONFIG_TYPE m_nConfigType;
        public UInt32 m_nProgress;
    }

    // 소프트웨어 File을 업그레이드하기 위한 정보
    [Serializable]
    public class SwUpgrade : BaseCommand
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ChannelType")]
        public CHANNEL_TYPE m_nChannelType;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Progress")]
        public UInt32 m_nProgress;
        public UInt32 m_nFileSize;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("IsSendFile")]
        public bool m_bIsSendFile = true;
        public String m_strFileName = "";
        [MessageDistributor(MessageType.Command)]
        public String FileName
        {
            get
            {
                // Same rule as CfgImport.FileName: only the text after the last backslash or
                // slash is exposed.
                if ((m_strFileName == null) || (m_strFileName.Length == 0)) return "";
                else return m_strFileName.Substring(m_strFileName.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            }
            set { m_strFileName = value; }
        }
        [MessageDistributor(MessageType.Command)]
        public UInt32 FileSize
        {
            get
            {
                // As in CfgImport, an empty path gives 0 regardless of the stored m_nFileSize.
                if ((m_strFileName == null) || (m_strFileName.Length == 0)) return 0;
                // As in CfgImport, every read opens the file and measures it when it exists, and
                // the set value in m_nFileSize is returned when the file is missing.
                if (!File.Exists(m_strFileName)) return m_nFileSize;
                FileStream fs = new FileStream(m_strFileName, FileMode.Open, FileAccess.Read);
                UInt32 nSize = (UInt32)fs.Length;
                fs.Close(); return nSize;
            }
            set { m_nFileSize = value; }
        }
    }

    /// <summary>
    /// Address, port and ID are tagged as Command data; m_bStatus alone is tagged as Result data.
    /// </summary>
    [Serializable]
    public class DdnsTest : BaseCommand
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Address")]
        public string m_strAddress;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Port")]
        public uint m_nPort;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("DdnsID")]
        public string m_strDdnsID;
        /// <summary>
        /// The JSON key is the literal "Statis", so any peer must use that exact spelling to fill
        /// m_bStatus.
        /// </summary>
        [MessageDistributor(MessageType.Result)]
        [JsonProperty("Statis")]
        public bool m_bStatus;
    }

    /// <summary>
    /// Not marked [Serializable] and not derived from BaseCommand, so it carries no message tags;
    /// the initialisers give a parameterless instance USE, priority 2, white colour, empty strings
    /// and a default description.
    /// </summary>
    public class EventInfo
    {
        public LOG_TYPE m_nLogType;
        public UNIT_TYPE m_nUnitType;
        public EVENT_USE_TYPE m_nUseType = EVENT_USE_TYPE.USE;
        public int m_nPriority = 2;
        public Color m_Color = Color.White;
        public String m_strName = "";
        public String m_strDescription = "";
        public bool m_bDefaultDescription = true;
        public String m_strExtKey = "";
        public bool m_bEventAction;
        public bool m_bExternal;
        public bool m_bDisplay;
        /// <summary>
        /// Left at 0 by the parameterless constructor; only the full constructor sets it.
        /// </summary>
        public int DiscardTimeBySecond;

        public EventInfo() { }

        /// <summary>
        /// Assigns every field from its parameter, replacing all the field initialisers; the
        /// assignments run in a different order from the parameters, but each parameter maps to
        /// exactly one field.
        /// </summary>
        public EventInfo(LOG_TYPE nLogType, UNIT_TYPE nUnitType, EVENT_USE_TYPE nUseType, int nPriority, Color color,
            String strName, String strDescription, bool bDefaultDescription, String strExtKey, bool bEventAction,
            bool bExternal, bool bDisplay, int discardTimeBySec)
        {
            m_nLogType = nLogType;
            m_nUnitType = nUnitType;
            m_nUseType = nUseType;
            m_Color = color;
            m_strName = strName;
            m_strDescription = strDescription;
            m_bEventAction = bEventAction;
            m_bExternal = bExternal;
            m_bDisplay = bDisplay;
            m_nPriority = nPriority;
            m_bDefaultDescription = bDefaultDescription;
            m_strExtKey = strExtKey;
            DiscardTimeBySecond = discardTimeBySec;
        }

        /// <summary>
        /// 현재 개체에 대한 복제본을 만든다.
        /// </summary>
        /// <returns></returns>
        public EventInfo Copy()
        {
            // Every field is a value type, an enum, a Color struct or a string, so this shallow
            // clone can be edited without changing the original.
            return (EventInfo)this.MemberwiseClone();
        }
    }
}
