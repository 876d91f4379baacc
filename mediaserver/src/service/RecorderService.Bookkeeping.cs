using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using MediaServerWeldelorV2.ScheduleFileParsing;
using mediaserver.weldelor.objects;
using mediaserver.recorder;

namespace mediaserver.service
{
    public unsafe partial class RecorderService
    {
        /// <summary>
        /// Auto recovery backup rows (one per camera gap), kept by the service: key, camera,
        /// disconnect/reconnect time, track, DST flags and retry count.
        /// </summary>
        private readonly List<AutoRecoveryBackup> _autoRecoveryBackupRows = new List<AutoRecoveryBackup>();
        private ulong _nextAutoRecoveryBackupKey = 1;

        /// <summary>Camera uuid string -> record schedule uuids that name it.</summary>
        private readonly Dictionary<string, List<Guid>> _cameraSchedules = new Dictionary<string, List<Guid>>();

        /// <summary>Engine of the native recorder this service drives.</summary>
        public MediaRecorderEngine GetEngine()
        {
            return MediaRecorderEngine.From(_media_recorder);
        }

        /// <summary>
        /// Removes a camera from the recorder: its receiver and schedules, and with deleteRecFile
        /// also its recordings. Returns false when nothing was known of the camera.
        /// </summary>
        public bool Delete_Camera(string cameraUuid, bool deleteRecFile)
        {
            bool known = lstMediaRecv.TryRemove(cameraUuid, out _);
            lock (_cameraSchedules)
            {
                known |= _cameraSchedules.Remove(cameraUuid);
            }
            if (deleteRecFile)
            {
                known |= GetEngine().DeleteRecords(cameraUuid);
            }
            return known;
        }

        /// <summary>
        /// The record schedule's slots are the schedules in force; the camera list of each
        /// schedule is rebuilt from the record schedules that name it.
        /// </summary>
        public void Update_CameraSchedule(RecordSchedule recordSchedule)
        {
            string camera = recordSchedule.ParentUuid.ToString();
            lock (_cameraSchedules)
            {
                List<Guid> slots = new List<Guid>();
                foreach (Guid g in recordSchedule.m_nRecordScheduleGuidArray)
                {
                    if (g != Guid.Empty && !slots.Contains(g))
                    {
                        slots.Add(g);
                    }
                }
                _cameraSchedules[camera] = slots;
            }
        }

        /// <summary>Certificate the recorder signs its files with; the recorder holds none in use.</summary>
        public Certificate Get_CertificateInfoStruct()
        {
            return new Certificate { UseFlag = false, GUID = "" };
        }

        #region . Auto recovery backup rows .

        public void insertAutoRecoveryBackup(AutoRecoveryBackup autoRecoveryBackup)
        {
            lock (_autoRecoveryBackupRows)
            {
                autoRecoveryBackup._key = _nextAutoRecoveryBackupKey++;
                _autoRecoveryBackupRows.Add(Copy(autoRecoveryBackup));
            }
        }

        /// <summary>Writes the row of the same key; isRetry only counts up the retry field.</summary>
        public void updateAutoRecoveryBackup(AutoRecoveryBackup autoRecoveryBackup, bool isRetry)
        {
            lock (_autoRecoveryBackupRows)
            {
                int i = _autoRecoveryBackupRows.FindIndex(r => r._key == autoRecoveryBackup._key);
                if (i < 0)
                {
                    return;
                }
                if (isRetry)
                {
                    _autoRecoveryBackupRows[i]._retry_count = autoRecoveryBackup._retry_count;
                }
                else
                {
                    _autoRecoveryBackupRows[i] = Copy(autoRecoveryBackup);
                }
            }
        }

        public void GetAutoRecoveryBackupFromDB(ulong key, AutoRecoveryBackup autoRecoveryBackup)
        {
            lock (_autoRecoveryBackupRows)
            {
                AutoRecoveryBackup row = _autoRecoveryBackupRows.Find(r => r._key == key);
                if (row != null)
                {
                    CopyTo(row, autoRecoveryBackup);
                }
            }
        }

        public void GetAutoRecoveryBackupFromDB(string cameraUuid, List<AutoRecoveryBackup> backupList)
        {
            lock (_autoRecoveryBackupRows)
            {
                foreach (AutoRecoveryBackup row in _autoRecoveryBackupRows)
                {
                    if (row._guid == cameraUuid)
                    {
                        backupList.Add(Copy(row));
                    }
                }
            }
        }

        public void GetAutoRecoveryBackupAllFromDB(List<AutoRecoveryBackup> backupList)
        {
            lock (_autoRecoveryBackupRows)
            {
                foreach (AutoRecoveryBackup row in _autoRecoveryBackupRows)
                {
                    backupList.Add(Copy(row));
                }
            }
        }

        public void DeleteAutoRecoveryBackupFromDB(string cameraUuid, uint key)
        {
            lock (_autoRecoveryBackupRows)
            {
                _autoRecoveryBackupRows.RemoveAll(r => r._guid == cameraUuid && r._key == key);
            }
        }

        private static AutoRecoveryBackup Copy(AutoRecoveryBackup src)
        {
            AutoRecoveryBackup dst = new AutoRecoveryBackup();
            CopyTo(src, dst);
            return dst;
        }

        private static void CopyTo(AutoRecoveryBackup src, AutoRecoveryBackup dst)
        {
            dst._key = src._key;
            dst._guid = src._guid;
            dst._dis_conn_time = src._dis_conn_time;
            dst._re_conn_time = src._re_conn_time;
            dst._track_id = src._track_id;
            dst._is_dst_on = src._is_dst_on;
            dst._is_dst_overlap = src._is_dst_overlap;
            dst._retry_count = src._retry_count;
        }

        #endregion . Auto recovery backup rows .

        #region . For SystemMan .

        /// <summary>
        /// RAID state of the recording drives. The recorder writes to plain folders (no RAID
        /// controller), so both lists stay empty.
        /// </summary>
        public void getRaidMonitoring(DriveGroupInfo driveGroupInfo)
        {
            if (driveGroupInfo.m_lstPhysicalDiskInfo == null)
            {
                driveGroupInfo.m_lstPhysicalDiskInfo = new List<PhysicalDiskInfo>();
            }
            if (driveGroupInfo.m_lstVirtualDiskInfo == null)
            {
                driveGroupInfo.m_lstVirtualDiskInfo = new List<VirtualDiskInfo>();
            }
        }

        /// <summary>Power, RAID and fan failures of the recorder box; none is watched here.</summary>
        public HW_STATUS GetHWStatus()
        {
            return HW_STATUS.NONE;
        }

        #endregion . For SystemMan .
    }
}
