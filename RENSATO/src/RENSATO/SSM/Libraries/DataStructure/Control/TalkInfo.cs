/*
 * Command object naming a camera by uint id and Guid, plus a uint index. No field is a reference
 * type, so Copy yields an independent clone.
 */
using System;
using mediaserver.weldelor.objects;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class TalkInfo : BaseObject
    {
        public uint m_nCameraUID;
        public Guid m_CameraUuid;
        public uint m_nIndex;

        public TalkInfo Copy()
        {
            return (TalkInfo)MemberwiseClone();
        }

        public TalkInfo() : base(ObjectType.COMMAND)
        {
        }
    }
}
