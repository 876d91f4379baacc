namespace ServiceClass
{
    /// <summary>
    /// 關於實際的執行檔設定
    /// </summary>
    public abstract class BaseExeClass
    {
        /// <summary>
        /// 啟動執行檔
        /// </summary>
        /// <returns></returns>
        public abstract bool StartExeFile();
        /// <summary>
        /// 停止執行檔
        /// </summary>
        /// <returns></returns>
        public abstract bool StopExeFile();
        /// <summary>
        /// 是否設定為一直執行
        /// </summary>
        protected bool m_bIsAlwaysExecute = false;
        /// <summary>
        /// 是否要秀在ListView中
        /// </summary>
        protected bool m_bShow = true;
        /// <summary>
        /// 執行檔的目錄
        /// </summary>
        private string m_strFilePath = "";
        /// <summary>
        /// 目前執行檔於UI(ListView)顯示的名稱
        /// </summary>
        private string m_strDisplayFileName = "";

        /// <summary>
        /// Hidden so every derived class must supply both a file path and a display name.
        /// </summary>
        private BaseExeClass(){}
        /// <summary>
        /// 實例化執行檔
        /// </summary>
        /// <param name="strFilePath">執行檔的目錄</param>
        /// <param name="strDisplayFileName">目前執行檔於UI(ListView)顯示的名稱</param>
        public BaseExeClass(string strFilePath,string strDisplayFileName)
        {
            // IsRunningExe checks this path, while the display name is only shown in the ListView.
            m_strFilePath = strFilePath;
            m_strDisplayFileName = strDisplayFileName;
        }
        ~BaseExeClass(){}

        /// <summary>
        /// 執行:取得執行檔名稱(於UI(ListView)顯示)
        /// </summary>
        public string GetFileName{get{return m_strDisplayFileName;}}
        /// <summary>
        /// 執行 取得是否要秀在ListView中
        /// </summary>
        public bool IsShowlist{get{return m_bShow;}}
        /// <summary>
        /// 執行:是否目前(正在)執行
        /// </summary>
        public bool IsRunningExe
        {
            get
            {
                // Checked on every read and never cached, so two reads can differ if the process
                // starts or exits between them.
                return SystemControl.IsRunning(m_strFilePath);
            }
        }
    }
}
