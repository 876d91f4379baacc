/*
 * Maps one camera, by uint id and Guid, to lists of alarm input and output ids, each kept both as
 * uints and as Guids. Nothing here keeps the uint and Guid lists the same length, and Copy shares
 * all four lists.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class MediaServerCameraMapping
    {
        public uint m_nCameraUID;
        public Guid m_CameraUuid;

        public List<uint> m_lstAlarmInUID = new List<uint>();
        public List<uint> m_lstAlarmOutUID = new List<uint>();

        public List<Guid> m_lstAlarmInUuid = new List<Guid>();
        public List<Guid> m_lstAlarmOutUuid = new List<Guid>();

        public MediaServerCameraMapping Copy()
        {
            return (MediaServerCameraMapping)MemberwiseClone();
        }

        public MediaServerCameraMapping()
        {
        }
    }
}
