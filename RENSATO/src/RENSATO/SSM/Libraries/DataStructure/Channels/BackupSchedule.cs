/*
 * Holds the settings of one backup schedule as a serializable configuration record: a cycle type,
 * a start and end time, a seven-entry schedule array, a record type, a path string and a list of
 * Guids. Only the constructor has logic, and it tags the record with the BACKUP_SCHEDULE type.
 */
namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    #region << Using >>

    using System;
    using System.Collections.Generic;

    #endregion

    [Serializable]
    public class BackupSchedule : BaseConfig
    {
        #region Var

        public SCHEDULE_CYCLE_TYPE m_nCycleType = new SCHEDULE_CYCLE_TYPE();

        public DateTime m_tStart;
        public DateTime m_tEnd;
        public uint[] m_tSchedule_ = new uint[7] { 0x7fffffff, 0x7fffffff, 0x7fffffff, 0x7fffffff, 0x7fffffff, 0x7fffffff, 0x7fffffff };

        public RECORD_TYPE m_nRecordType = (RECORD_TYPE)0x37;
        public string m_strPath = "";
        public List<Guid> m_lstCamUuid = new List<Guid>();

        #endregion

        public BackupSchedule()
        {
            // The parameterless constructor sets the type tag itself, since no base constructor
            // taking the type is called here.
            this.m_nConfigType = CONFIGURATION_TYPE.BACKUP_SCHEDULE;
        }
    }
}
