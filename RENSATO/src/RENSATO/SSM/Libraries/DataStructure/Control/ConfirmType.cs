/*
 * Same shape as CameraType: a command-typed BaseObject with a list of name-and-number pairs,
 * created empty so callers can add entries without a null check.
 */
using mediaserver.weldelor.objects;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class ConfirmType : BaseObject
    {
        [Serializable]
        public class ConfirmTypeItem
        {
            public string m_strName;
            public uint m_nValue;
        }

        public List<ConfirmTypeItem> m_ltConfirmTypeItem = new List<ConfirmTypeItem>();

        public ConfirmType() : base(ObjectType.COMMAND)
        {
        }
    }
}
