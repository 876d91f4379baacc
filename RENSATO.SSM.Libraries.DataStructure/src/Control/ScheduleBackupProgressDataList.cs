/*
 * Reports backup progress for each channel as a list of entries. Each entry holds the channel id,
 * a numeric progress, a status code and two display texts. The list starts empty.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public class ScheduleBackupProgressDataList : BaseObj
    {
        public class ScheduleBackupProgress
        {
            public Guid CHANNEL_UID;
            public double REC_PROGRESS;
            public int CURRENT_BACKUP_STATUS;
            public string progressText;
            public string statusText;
        }
        public List<ScheduleBackupProgress> progressInfo = new List<ScheduleBackupProgress>();
    }
}
