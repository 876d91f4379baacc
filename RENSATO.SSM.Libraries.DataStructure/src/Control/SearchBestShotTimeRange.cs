/*
 * Command asking for the best shots of one tracked object within a time span. The object is named
 * by camera, object id, Utc, Timestamp and track id. StartTime and EndTime bound the search.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class SearchBestShotTimeRange : BaseObj
    {
        [MessageDistributor(MessageType.Command)]
        public Guid CameraUuid;
        [MessageDistributor(MessageType.Command)]
        public string ObjectId;
        [MessageDistributor(MessageType.Command)]
        public long Utc;
        [MessageDistributor(MessageType.Command)]
        public ulong Timestamp;
        [MessageDistributor(MessageType.Command)]
        public int TrackId;

        [MessageDistributor(MessageType.Command)]
        public ulong StartTime;
        [MessageDistributor(MessageType.Command)]
        public ulong EndTime;

        /// <summary>
        /// The parameterless constructor tags the object as a command through the base.
        /// </summary>
        public SearchBestShotTimeRange() : base(DATA_TYPE.COMMAND) { }
    }
}
