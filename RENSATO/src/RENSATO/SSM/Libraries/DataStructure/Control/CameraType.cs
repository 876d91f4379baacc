/*
 * Holds a list of name-and-number pairs in a command-typed BaseObject; the list is created empty,
 * not null, so entries can be added right after construction.
 */
using mediaserver.weldelor.objects;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class CameraType : BaseObject
    {
        [Serializable]
        public class CameraTypeItem
        {
            public string m_strName;
            public uint m_nValue;
        }

        public List<CameraTypeItem> m_ltCameraTypeItem = new List<CameraTypeItem>();

        public CameraType() : base(ObjectType.COMMAND)
        {
        }
    }
}
