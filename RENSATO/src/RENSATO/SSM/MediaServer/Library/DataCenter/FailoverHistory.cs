/*
 * Holds failover records as a BaseObject, each with server, parent and item uuids plus failover
 * and failback times, and lets a caller pick out the records for one channel.
 */
using mediaserver.weldelor.objects;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    public class FailoverHistory : BaseObject
    {
        public class FailoverInfo
        {
            public Guid serverUuid;
            public Guid parentUuid;
            public Guid uuid;
            public long failoverTime;
            public long failbackTime;
        }
        public List<FailoverInfo> lstFailoverInfo;

        public FailoverHistory()
        {
            lstFailoverInfo = new List<FailoverInfo>();
        }

        /// <summary>
        /// Matches on uuid only and returns a new list in the original order, which is empty rather
        /// than null when nothing matches.
        /// </summary>
        public List<FailoverInfo> GetFailoverInfo(Guid channelUuid)
        {
            return lstFailoverInfo.FindAll(delegate (FailoverInfo obj) { return obj.uuid == channelUuid; });
        }
    }
}
