/*
 * Defines three command-typed BaseObjects: one holds a 32-bit timestamp and a raw byte buffer, one
 * an object's bounding box, center point, event kind, state flag, rule id list and time, and one
 * in and out counts with a point array.
 */
using System;
using mediaserver.weldelor.objects;
using System.Drawing;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class MetaInfo : BaseObject
    {
        public enum VA_TYPE { NONE = 0, AREA, LINE, ALARM_IN, MASK };

        public uint m_nTimeStamp;
        /// <summary>
        /// No buffer is allocated here, so the field stays null until a caller assigns one.
        /// </summary>
        public Byte[] m_btMetaData;

        public MetaInfo() : base(ObjectType.COMMAND)
        {
        }
    }

    [Serializable]
    public class MetaRect : BaseObject
    {
        public enum EVT_TYPE { NONE, ENTER, EXIT, LEFT, RIGHT }

        public EVT_TYPE m_nEvent_Type;
        public bool m_bState;
        /// <summary>
        /// Starts at -1 rather than 0, so an id that was never set can be told apart from object 0.
        /// </summary>
        public int m_nObjectID = -1;
        public List<int> m_lstIVRuleID = new List<int>();
        public RectangleF m_rectBoundingBox = new RectangleF(0, 0, 0, 0);
        public PointF m_posCenterOfGravity = new PointF(0, 0);
        public MetaRect() : base(ObjectType.COMMAND)
        { 
        }

        /// <summary>
        /// The body is empty, so calling Dispose releases nothing.
        /// </summary>
        public void Dispose() { }

        /// <summary>
        /// Until assigned it holds default(DateTime), which is DateTime.MinValue.
        /// </summary>
        public DateTime m_tDateTime;
    }

    [Serializable]
    public class MetaRule : BaseObject
    {
        public enum VA_TYPE { NONE=0, COUNT, }

        public int m_InCount;
        public int m_nOutCount;
        /// <summary>
        /// Left null by the constructor; a caller must assign the array before reading it.
        /// </summary>
        public Point[] m_arrPoints;
        public VA_TYPE m_nRule_Type;
        public int m_nObjectID = -1;
        public PointF m_posCenterOfGravity = new PointF(0, 0);

        public MetaRule():base(ObjectType.COMMAND)
        { 
        }
        public void Dispose() { }
    }
}
