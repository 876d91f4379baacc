/*
 * Holds a command's camera-type choices as a list of name and unsigned value pairs. The list
 * starts empty, so callers can add to it without a null check.
 */
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    using System.Collections.Generic;
    using     System;

    [Serializable]
    public class CameraType : BaseCommand
    {
        public List<CameraTypeItem>         m_ltCameraTypeItem  = new System.Collections.Generic.List<CameraTypeItem>();

        // 생성자 - Public Method
        public CameraType()
        {
        }

        [Serializable]
        public class CameraTypeItem
        {
            public string                   m_strName   ;
            public uint                     m_nValue    ;
        }
    }
}
