/*
 * Snapshot request holding a file path and a profile type that defaults to HIGH; Copy makes a
 * shallow clone.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable()]
    public class SnapshotRequest : BaseObj
    {
        public string filePath;
        public PROFILE_TYPE profileType = PROFILE_TYPE.HIGH;

        public SnapshotRequest Copy()
        {
            return (SnapshotRequest)this.MemberwiseClone();
        }
    }
}
