/*
 * Holds a command's confirm-type choices as name and unsigned value pairs, built the same way as
 * CameraType. The list starts empty and each item's name starts null.
 */
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    using System.Collections.Generic;
    using     System;

    [Serializable]
    public class ConfirmType : BaseCommand
    {
        public List<ConfirmTypeItem>        m_ltConfirmTypeItem  = new System.Collections.Generic.List<ConfirmTypeItem>();

        // 생성자 - Public Method
        public ConfirmType()
        {
        }

        [Serializable]
        public class ConfirmTypeItem
        {
            public string                   m_strName   ;
            public uint                     m_nValue    ;
        }
    }
}
