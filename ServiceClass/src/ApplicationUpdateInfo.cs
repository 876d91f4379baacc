/*
 * Abstract base class for per-model update metadata. Derived classes supply the version strings
 * and fill the protected display name, image path, update-server URL and XML file name. The model
 * name is fixed at construction. Read-only properties expose these values, and the image property
 * builds a new Bitmap from the image path on each read.
 */
using System.Drawing;
using XmlLib;

namespace ServiceClass
{
    /// <summary>
    /// 方便管理各應用程式之版本資訊,由應用程式自行GET
    /// </summary>
    public abstract class ApplicationUpdateInfo
    {
        /// <summary>
        /// 取得目前版本
        /// </summary>
        /// <returns></returns>
        public abstract string GetVersion();
        /// <summary>
        /// 取得顯示用的版本
        /// </summary>
        /// <returns></returns>
        public abstract string GetDisplayVersion();

        /// <summary>
        /// These start empty, so the getters return "" rather than null until a derived class
        /// assigns them.
        /// </summary>
        protected string m_strUpdateServerURL = "";
        protected string m_strDisplayedName = "";
        protected string m_strImgPath = "";
        /// <summary>
        /// 描述Xml文件檔名
        /// </summary>
        protected string m_strPathFileInfoName = "";
        private string m_strModelName = "";
        /// <summary>
        /// Private, so derived classes must go through the constructor that takes a model name.
        /// </summary>
        private ApplicationUpdateInfo(){}
        /// <summary>
        /// 設定應用程式的Model名稱
        /// </summary>
        /// <param name="strModelName"></param>
        public ApplicationUpdateInfo(string strModelName)
        {
            m_strModelName = strModelName;
        }
        ~ApplicationUpdateInfo(){}

        /// <summary>
        /// 取得Model名稱
        /// </summary>
        public string GetModelName { get { return m_strModelName; } }
        /// <summary>
        /// 取得Model顯示名稱
        /// </summary>
        public string GetDisplayedName { get { return m_strDisplayedName; } }
        /// <summary>
        /// 取得Model圖檔，如沒有圖檔的設定，會Return NULL
        /// </summary>
        public System.Drawing.Image GetModelImg
        {
            get
            {
                Image imgErr = null;
                try
                {
                    // Each read decodes the file again and hands the caller a fresh Bitmap.
                    return new Bitmap(m_strImgPath);
                }
                catch
                {
                    // With the default empty path, a missing file or an unreadable image, the
                    // constructor throws and the getter returns null.
                    return imgErr;
                }
            }
        }
        /// <summary>
        /// 取得Model的UpDate伺服器的URL
        /// </summary>
        public string GetUpdateServerURL{get{return m_strUpdateServerURL;}}
    }
}
