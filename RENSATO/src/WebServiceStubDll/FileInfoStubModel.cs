/*
 * Describes one file by name, unique name, int size and index.
 */
using System;

namespace WebServiceStubDll
{
    public class FileInfoStubModel
    {
        public string FileName { get; set; }
        public int FileSize { get; set; }
        public string FileUniqueName { get; set; }
        public int Index { get; set; }
    }
}
