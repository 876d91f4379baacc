/*
 * Holds one sync job's name, id, site, interval and last-sync text; a new instance starts enabled,
 * with status 0 and its last sync marked successful.
 */
using System;
using RENSATO.CALDAVIO.Libraries.DataStructure.Control;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Channels
{
    public class SyncConfigurationDetails
    {
        public string jobName;
        public int jobID;
        public Guid siteGUID;
        public long timeInterval;
        public string lastSync;
        public int status = 0;
        public bool isEnabled = true;
        public bool lastSyncStatus = true; 
    }
}
