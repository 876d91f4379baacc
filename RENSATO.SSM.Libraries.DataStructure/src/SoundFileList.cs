/*
 * Message types that list sound files; each entry holds an index, a file name (empty by default),
 * a revision and a size.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public class SoundFileListInfo : BaseObj
    {
        public List<SoundFileInfo> SoundFileInfoLIst = new List<SoundFileInfo>();
    }

    public class SoundFileInfo : BaseObj
    {
        public int Index;
        public string FileName = "";
        public int FileRevision;
        public int FileSize;
    }
}
