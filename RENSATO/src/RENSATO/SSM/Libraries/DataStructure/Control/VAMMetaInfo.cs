/*
 * Holds a 16-bit channel number, a media id, a 32-bit event time, a list of polygons built from
 * unsigned x/y points and a list of session ids in a command-typed BaseObject. All nested lists
 * start empty, not null.
 */
using mediaserver.weldelor.objects;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class VAMMetaInfo : BaseObject   
    {
        [Serializable]
        public class PointInfo
        {
            public uint m_x;
            public uint m_y;
        }
        [Serializable]
        public class PolygonInfo
        {
            public ushort m_nPolyType;
            public ushort m_nPolyID;
            public ushort m_nRoiID;
            public string m_strPolyType = "";
            public List<PointInfo> m_lstPoint = new List<PointInfo>();
        }

        public ushort m_nCh;
        public uint m_nMediaID;
        public uint m_nEventTime;
        public List<PolygonInfo> m_lstPolygonInfo = new List<PolygonInfo>();
        public List<uint> m_lstSessID = new List<uint>();

        public VAMMetaInfo():base(ObjectType.COMMAND)
        {
        }

        public VAMMetaInfo Copy()
        {
            // The copy is shallow: it shares both lists and every PolygonInfo, so edits to the
            // copy's polygons reach the original.
            return (VAMMetaInfo)this.MemberwiseClone();
        }
    }
}
