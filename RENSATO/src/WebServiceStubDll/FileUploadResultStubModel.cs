/*
 * Holds per-file upload results, and an import result whose Code must be present when read with
 * Json.NET.
 */
using Newtonsoft.Json;
using System;

namespace WebServiceStubDll
{
    public class FileUploadResultStubModel
    {
        public string FileName { get; set; }
        /// <summary>
        /// FileSize is an int, so it holds sizes up to 2,147,483,647.
        /// </summary>
        public int FileSize { get; set; }
        public string FileUniqueName { get; set; }
        public int Index { get; set; }
    }

    public class DataBaseImportResultStubModel
    {
        [JsonRequired]
        public int Code { get; set; }
    }
}
