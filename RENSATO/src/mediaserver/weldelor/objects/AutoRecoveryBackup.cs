/*
 * A serializable holder of public fields with no behaviour: a key, a guid string, a track id,
 * disconnect and reconnect times, two DST flags and a retry counter.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure;

namespace mediaserver.weldelor.objects
{
    [Serializable]
    public class AutoRecoveryBackup
    {
        public ulong _key = 0;
        public string _guid = "";
        public uint _dis_conn_time = 0;
        public uint _re_conn_time = 0;
        public uint _track_id = 0;
        public uint _is_dst_on;
        public uint _is_dst_overlap;
        public uint _retry_count = 0;
    }
}
