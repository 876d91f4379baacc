using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Managed reading and writing of INI files in place of kernel32 Get/WritePrivateProfileString,
    /// which Mono does not have; same arguments and results. Section and key names match without
    /// regard to case; values are trimmed; files are UTF-8.
    /// </summary>
    public static class PrivateProfile
    {
        /// <summary>
        /// Copies the value (or def when the file, section or key is missing) into retVal, at most
        /// size-1 characters, and returns the number copied.
        /// </summary>
        public static int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string path)
        {
            string value = def ?? "";
            if (File.Exists(path))
            {
                List<string> lines = new List<string>(File.ReadAllLines(path));
                int nLine = FindKey(lines, section, key, out _);
                if (nLine >= 0)
                    value = lines[nLine].Substring(lines[nLine].IndexOf('=') + 1).Trim();
            }
            if (value.Length > size - 1) value = value.Substring(0, Math.Max(size - 1, 0));
            retVal.Clear().Append(value);
            return value.Length;
        }

        /// <summary>
        /// Sets key=val in the section, creating the file, section or key as needed; a null val
        /// removes the key. Returns nonzero on success.
        /// </summary>
        public static long WritePrivateProfileString(string section, string key, string val, string path)
        {
            try
            {
                List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
                int nLine = FindKey(lines, section, key, out int nSectionEnd);
                if (nLine >= 0 && val == null)
                    lines.RemoveAt(nLine);
                else if (nLine >= 0)
                    lines[nLine] = lines[nLine].Substring(0, lines[nLine].IndexOf('=')).TrimEnd() + "=" + val;
                else if (val != null && nSectionEnd >= 0)
                    lines.Insert(nSectionEnd, key + "=" + val);
                else if (val != null)
                    lines.AddRange(new[] { "[" + section + "]", key + "=" + val });

                string dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                File.WriteAllLines(path, lines);
                return 1;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] PrivateProfile.Write : " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Line index of the key inside the section, or -1. nSectionEnd is the index after the
        /// section's last non-empty line (-1 when the section is missing).
        /// </summary>
        private static int FindKey(List<string> lines, string section, string key, out int nSectionEnd)
        {
            nSectionEnd = -1;
            bool bInSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    bInSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (bInSection) nSectionEnd = i + 1;
                    continue;
                }
                if (!bInSection || line.Length == 0 || line.StartsWith(";")) continue;
                nSectionEnd = i + 1;
                int nEq = line.IndexOf('=');
                if (nEq > 0 && string.Equals(line.Substring(0, nEq).Trim(), key.Trim(), StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
