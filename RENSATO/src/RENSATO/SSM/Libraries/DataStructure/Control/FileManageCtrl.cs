/*
 * FileManageCtrl carries a list of FileItem entries, each with an index, file path, file name,
 * FILE_TYPE and query string. It passes ObjectType.COMMAND to BaseObject.
 */
using System;
using System.Collections.Generic;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class FileManageCtrl : BaseObject
    {
        #region Public Member Variables
        [Serializable]
        public class FileItem
        {
            public uint m_nIndex = 0;
            public string m_strFilePath = "";
            public string m_strFileName = "";
            /// <summary>
            /// Each new FileItem starts as FILE_TYPE.GOOGLE_MAP, with an empty path, name and query
            /// string.
            /// </summary>
            public FILE_TYPE m_nFileType = FILE_TYPE.GOOGLE_MAP;
            public string m_strQueryString = "";
        }


        public List<FileItem> m_lstFile = new List<FileItem>();
        #endregion
        #region Public Member Functions

        #endregion
        public FileManageCtrl() : base(ObjectType.COMMAND) { }
    }
}
