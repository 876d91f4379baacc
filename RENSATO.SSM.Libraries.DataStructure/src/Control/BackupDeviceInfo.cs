/*
 * Command payload that names one device by Guid and lists cameras, each with its own start and end
 * time.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public class BackupDeviceInfo : BaseCommand
    {
        public class BackupCamera
        {
            public Guid camUid;
            public SYSTEM_TIME startTime;
            public SYSTEM_TIME endTime;
        }

        public Guid deviceGuid;
        public List<BackupCamera> backupCameraList = new List<BackupCamera>();
    }
}
