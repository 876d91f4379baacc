/*
 * Holds the result of one uploaded file (its name, size, unique name and index) and the integer
 * Code returned by a database import.
 */
using System;

namespace Services.DataService.WebService
{
    public class FileUploadResultStubModel
    {
        public string FileName { get; set; }
        public int FileSize { get; set; }
        public string FileUniqueName { get; set; }
        public int Index { get; set; }
    }

    public class DataBaseImportResultStubModel
    {
        public int Code { get; set; }
    }
}
