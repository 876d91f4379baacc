/*
 * Pairs a video UID with a camera Guid; Copy duplicates both value fields.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class RtspInfo : BaseObj
    {
        public uint videoUID;
        public Guid cameraUuid;

        public RtspInfo Copy()
        {
            return (RtspInfo)MemberwiseClone();
        }
    }
}
