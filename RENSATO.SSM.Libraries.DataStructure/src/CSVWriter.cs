using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Despite the name, columns are separated by tabs. Text is written as UTF-16.
    /// </summary>
    public class CsvWriter : StreamWriter
    {
        public class CsvRow : List<string>
        {
            public string m_strLineText { get; set; }
        }

        public CsvWriter(Stream stream) : base(stream, System.Text.Encoding.Unicode) { }
        /// <summary>
        /// false overwrites an existing file instead of appending to it.
        /// </summary>
        public CsvWriter(string fileName) : base(fileName, false, System.Text.Encoding.Unicode)
        {

        }

        public int WriteRow(CsvRow row)
        {
            StringBuilder builder = new StringBuilder();
            bool firstColumn = true;
            foreach (string value in row)
            {
                // Add separator if this isn't the first value
                if (!firstColumn)
                    builder.Append('\t');
                firstColumn = false;
                // A null value leaves its column empty, so the columns after it keep their place.
                if (value == null)
                    continue;
                // Implement special handling for values that contain a quote
                // Enclose in quotes and double up any double quotes
                if (value.IndexOfAny(new char[] { '"' }) != -1)
                    builder.AppendFormat("\"{0}\"", value.Replace("\"", "\"\""));
                else
                    builder.Append(value);
            }
            // Set before the write, so it holds the line even when writing fails.
            row.m_strLineText = builder.ToString();

            try
            {
                WriteLine(row.m_strLineText);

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
