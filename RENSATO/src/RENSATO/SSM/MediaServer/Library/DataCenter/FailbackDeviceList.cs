/*
 * Carries a failover status with lists of recorder and camera uuids as a BaseObject. The
 * constructor creates both lists empty, so a new object can be filled without null checks.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using mediaserver.weldelor.objects;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    public class FailbackDeviceList : BaseObject
    {
        public FAILOVER_STATUS failoverStatus;
        public List<Guid> lstRecorderUuid;
        public List<Guid> lstCameraUuid;
        public FailbackDeviceList()
        {
            lstRecorderUuid = new List<Guid>();
            lstCameraUuid = new List<Guid>();
        }
    }
}
