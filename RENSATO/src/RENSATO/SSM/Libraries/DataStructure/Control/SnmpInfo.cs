/*
 * Defines SNMP status containers as command objects. SnmpInfo carries a list of SnmpData under the
 * JSON name SnmpDataList. NVRSnmpInfo and DVRSnmpInfo each wrap a list of their own entry type
 * with no JSON attributes. SnmpData is one flat record covering usage figures, device naming and
 * codes, and channel and recorder types, each with a fixed JSON name and tagged for the Command
 * message type.
 */
using System;
using System.Collections.Generic;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using static RENSATO.SSM.Libraries.DataStructure.Json.MessageType;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class SnmpInfo : BaseObject
    {
        /// <summary>
        /// Starts empty, never null. SnmpInfo.Copy shares this list and its entries with the
        /// original, so copying the entries needs SnmpData.Copy on each one.
        /// </summary>
        [JsonProperty("SnmpDataList")]
        [MessageDistributor(Command)]
        public List<SnmpData> m_lstSnmpData = new List<SnmpData>();


        public SnmpInfo Copy()
        {
            return (SnmpInfo)MemberwiseClone();
        }

        public SnmpInfo()
            : base(ObjectType.COMMAND)
        {
        }
    }

    [Serializable]
    public class NVRSnmpInfo : BaseObject
    {
        /// <summary>
        /// This list and the DVR list below carry no JsonProperty or MessageDistributor attributes,
        /// unlike the list in SnmpInfo.
        /// </summary>
        public List<NVRSnmpData> m_lstNvrSnmpData = new List<NVRSnmpData>();
                
        public NVRSnmpInfo Copy()
        {
            return (NVRSnmpInfo)MemberwiseClone();
        }

        public NVRSnmpInfo()
            : base(ObjectType.COMMAND)
        {
        }
    }

    [Serializable]
    public class DVRSnmpInfo : BaseObject
    {
        public List<DVRSnmpData> m_lstDvrSnmpData = new List<DVRSnmpData>();

        public DVRSnmpInfo Copy()
        {
            return (DVRSnmpInfo)MemberwiseClone();
        }

        public DVRSnmpInfo()
            : base(ObjectType.COMMAND)
        {
        }
    }

    [Serializable]
    public class SnmpData
    {
        /// <summary>
        /// Uuid and ParentUuid are Guid.Empty until set.
        /// </summary>
        [JsonProperty("Uuid")]
        [MessageDistributor(Command)]
        public Guid m_Uuid;

        [JsonProperty("ParentUuid")]
        [MessageDistributor(Command)]
        public Guid m_ParentUuid;
        
        // NVR/DVR Network Trafic & Memory usage rate
        [JsonProperty("Address")]
        [MessageDistributor(Command)]
        public string m_strAddress = "";

        /// <summary>
        /// The usage figures are stored exactly as set; nothing in this class computes them or
        /// checks their range.
        /// </summary>
        [JsonProperty("Memory")]
        [MessageDistributor(Command)]
        public double m_nMemory;

        [JsonProperty("Bps")]
        [MessageDistributor(Command)]
        public double m_nBPS;

        [JsonProperty("Cpu")]
        [MessageDistributor(Command)]
        public double m_nCPU;

        [JsonProperty("Hdd")]
        [MessageDistributor(Command)]
        public double m_nHDD;

        /// <summary>
        /// Nothing here checks that the free size stays at or below the total size.
        /// </summary>
        [JsonProperty("DiskFreeSize")]
        [MessageDistributor(Command)]
        public long m_nDiskFreeSize;

        [JsonProperty("DiskTotalSize")]
        [MessageDistributor(Command)]
        public long m_nDiskTotalSize;

        // Network Device
        [JsonProperty("Name")]
        [MessageDistributor(Command)]
        public string m_sName;

        [JsonProperty("NameEx")]
        [MessageDistributor(Command)]
        public string m_sNameExt;

        [JsonProperty("ResCode")]
        [MessageDistributor(Command)]
        public uint m_nResCode;

        [JsonProperty("SubType")]
        [MessageDistributor(Command)]
        public uint m_nSubType;

        [JsonProperty("CreateTime")]
        [MessageDistributor(Command)]
        public long m_nCreateTime;

        // Port Info
        [JsonProperty("ChannelType")]
        [MessageDistributor(Command)]
        public CHANNEL_TYPE m_nChannelType;

        [JsonProperty("RecorderType")]
        [MessageDistributor(Command)]
        public Libraries.DataStructure.Channels.RECORDER_TYPE m_nRecorderType;

        /// <summary>
        /// Every field is a value type or a string, so this shallow copy is already independent of
        /// the original.
        /// </summary>
        public SnmpData Copy()
        {
            return (SnmpData)MemberwiseClone();
        }
    }
}
