/*
 * Holds per-name counts of video, audio, metadata, backup and meta-image items, plus a life value
 * that starts at LIFE_MAX.
 */
namespace RENSATO.SSM.Libraries.DataStructure {
    public class MonitorLog {
        public static int LIFE_MAX = 10;
        public uint m_nVideoCnt;
        public uint m_nAudioCnt;
        public uint m_nMetadataCnt;
        public uint m_nBackupCnt;
        public uint m_nMetaImageCnt;
        public string m_sName;
        public uint m_nMID;
        public int m_nLife;

        public MonitorLog( string name ) {
            m_nVideoCnt = 0;
            m_nAudioCnt = 0;
            m_sName = name;
            m_nMID = 0;
            // m_nLife copies LIFE_MAX when the object is built, so later changes to that static
            // field affect only new instances.
            m_nLife = LIFE_MAX;
        }
    }
}
