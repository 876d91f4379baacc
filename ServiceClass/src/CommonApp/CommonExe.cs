namespace ServiceClass.CommonApp
{
    /// <summary>
    /// A program of a third-party package listed under WatchProcess in its service XML
    /// (SystemControl.GetExeClass): started from and stopped by its file path.
    /// </summary>
    internal class CommonExe : BaseExeClass
    {
        private readonly string m_strPath;

        public CommonExe(string strFilePath, string strDisplayFileName) : base(strFilePath, strDisplayFileName)
        {
            m_strPath = strFilePath;
        }

        public override bool StartExeFile()
        {
            SystemControl.ExecuteFile(m_strPath);
            return true;
        }

        public override bool StopExeFile()
        {
            return SystemControl.KillWin32Process(m_strPath);
        }
    }
}
