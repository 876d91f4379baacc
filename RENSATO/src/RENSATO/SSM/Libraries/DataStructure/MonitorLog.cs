/*
 * Holds per-name counters for video, audio, metadata, backup and metadata-image items, plus an ID
 * and a life value; the constructor zeroes the counters and the ID.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public class MonitorLog
    {
        /// <summary>
        /// Read when each instance is constructed, so changing it affects only instances created
        /// afterwards.
        /// </summary>
        public static int LIFE_MAX = 10;
        
        #region Field
        public uint m_nVideoCnt;
        public uint m_nAudioCnt;
        public uint m_nMetadataCnt;
        public uint m_nBackupCnt;
        public uint m_nMetaImageCnt;
        public string m_sName;
        public uint m_nMID;
        public int m_nLife;
        #endregion

        public MonitorLog(string name)
        {
            this.m_nVideoCnt = 0;
            this.m_nAudioCnt = 0;
            this.m_nMetadataCnt = 0;
            this.m_nBackupCnt = 0;
            this.m_nMetaImageCnt = 0;
            this.m_sName = name;
            this.m_nMID = 0;
            this.m_nLife = MonitorLog.LIFE_MAX;
        }
    } 
}
