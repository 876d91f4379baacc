using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Despite the name, columns are separated by tabs and the file is written as UTF-16 with a
    /// byte-order mark. A file opened by name is overwritten, not appended.
    /// </summary>
    public class CsvWriter : StreamWriter
    {
        public class CsvRow : List<string>
        {
            public string m_strLineText { get; set; }
        }

        public CsvWriter(Stream stream)
            : base(stream, Encoding.Unicode)
        {
        }

        public CsvWriter(string fileName)
            : base(fileName, false, Encoding.Unicode)
        {
        }

        /// <summary>
        /// Writes a single row to a CSV file.
        /// </summary>
        /// <param name="row">The row to be written</param>
        public int WriteRow(CsvRow row)
        {
            StringBuilder builder = new StringBuilder();
            bool firstColumn = true;
            foreach (string value in row)
            {
                // Add separator if this isn't the first value
                if (!firstColumn)
                    builder.Append('\t');
                // Implement special handling for values that contain a quote
                // Enclose in quotes and double up any double quotes; a null value leaves its column empty
                if (value != null && value.IndexOfAny(new char[] { '"' }) != -1)
                    builder.AppendFormat("\"{0}\"", value.Replace("\"", "\"\""));
                else
                    builder.Append(value);
                firstColumn = false;
            }
            // The joined text is stored on the row before writing, so callers can read it even
            // when the write fails.
            row.m_strLineText = builder.ToString();
            // Returns 0 on success and -1 on failure instead of throwing. Callers must check the
            // result to detect a lost row.
            try
            {
                this.WriteLine(row.m_strLineText);
                return 0;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("[EventViewer][CSVWriter] " + e.Message);
                return -1;
            }
        }
    }
}
