/*
 * Describes an analysis rule set. One IVRuleInfo holds a command, an activation flag, lists of
 * line, area and motion rule objects, a fixed pair of size filters, one full-view rule and a
 * sensitivity step. The nested classes are plain data whose JSON names come from JsonProperty. The
 * constructor fills the size array so both slots hold objects. Copy gives a shallow duplicate that
 * shares those lists and objects with its source.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RENSATO.CALDAVIO.Libraries.DataStructure.Json;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Control
{
    /// <summary>
    /// A float point pair whose fields carry no JsonProperty, so JSON uses the names X and Y.
    /// </summary>
    public struct POINTF
    {
        [MessageDistributor(MessageType.Command)]
        public float X;
        [MessageDistributor(MessageType.Command)]
        public float Y;

        /// <summary>
        /// Sets both coordinates; the default struct value is (0, 0).
        /// </summary>
        public POINTF(float x, float y)
        {
            this.X = x;
            this.Y = y;
        }
    }

    [Serializable]
    public class IVRuleInfo : mediaserver.weldelor.objects.BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Command")]
        public uint m_nCommand;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Activate")]
        public bool m_bActivated = false;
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
        /// <summary>
        /// The array has exactly two slots, and the constructor fills both, so reading
        /// m_arrSizeObj[0] or [1] on a freshly built object finds no null.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("SizeObjectList")]
        public RuleSizeObject[] m_arrSizeObj = new RuleSizeObject[2];
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("FullObjectList")]
        public RuleFullObject m_FullObj = new RuleFullObject();
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("SensitivityList")]
        public RuleSensitivity m_Sensitivity = new RuleSensitivity();

        public IVRuleInfo() : base(ObjectType.COMMAND)
        {
            // Without this loop both slots would stay null, since new RuleSizeObject[2] only
            // allocates references.
            for (int i = 0; i < m_arrSizeObj.Length; i++)
            {
                m_arrSizeObj[i] = new RuleSizeObject();
            }
        }

        /// <summary>
        /// MemberwiseClone copies field values only, so the copy and the source share the same
        /// three lists, the size array, m_FullObj and m_Sensitivity. Editing an item through one
        /// shows in the other, while reassigning a field on the copy leaves the source alone.
        /// </summary>
        public IVRuleInfo Copy()
        {
            return (IVRuleInfo)this.MemberwiseClone();
        }

        /// <summary>
        /// One line, area or motion rule: an enable flag, ID, rule type, detect type, a polygon
        /// value and a point list that starts empty.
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
        /// The single full-view rule, held directly rather than in a list.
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
            /// Step starts at 3 on every new RuleSensitivity.
            /// </summary>
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Step")]
            public int m_nStep = 3;
        }
        /// <summary>
        /// One size filter slot with an enable flag, type, filter type and a blob width and height,
        /// all zero until set.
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
}
