/*
 * Reads and writes key=value entries of a UTF-8 ini file, rereading and rewriting the whole file
 * on every call with no caching. ProHistory passes a recently opened project path on to BasicDB.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TorveRex.Bizlogic.Profile
{
    /// <summary>
    /// ini 文件读写
    /// </summary>
    public class Ini
    {
        private readonly string fileName;

        public Ini(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Returns the first match inside the named section. A missing file, section or entry gives
        /// "" (a string boxed as object). Entry "A" does not match "AB=1" because the "=" is part
        /// of the test.
        /// </summary>
        public object GetValue(string section, string entry)
        {
            string current = "";
            foreach (string raw in File.Exists(fileName) ? File.ReadAllLines(fileName, Encoding.UTF8) : new string[0])
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2);
                }
                else if (current == section && line.StartsWith(entry + "="))
                {
                    return line.Substring(entry.Length + 1);
                }
            }
            return "";
        }

        public void SetValue(string section, string entry, object value)
        {
            // DateTime values get a fixed sortable format, and other values go through
            // Convert.ToString, so null becomes "".
            string text = value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(value);
            List<string> lines = new List<string>(File.Exists(fileName) ? File.ReadAllLines(fileName, Encoding.UTF8) : new string[0]);
            // A missing section is appended at the end of the file.
            int sectionAt = lines.FindIndex(l => l.Trim() == "[" + section + "]");
            if (sectionAt < 0)
            {
                lines.Add("[" + section + "]");
                sectionAt = lines.Count - 1;
            }
            int at = sectionAt + 1;
            // The search stops at the next section header and removes only the first matching
            // line.
            for (; at < lines.Count && !lines[at].Trim().StartsWith("["); at++)
            {
                if (lines[at].Trim().StartsWith(entry + "="))
                {
                    lines.RemoveAt(at);
                    break;
                }
            }
            // The new line goes directly under the header, so an updated entry moves to the top of
            // its section.
            lines.Insert(sectionAt + 1, entry + "=" + text);
            File.WriteAllLines(fileName, lines.ToArray(), Encoding.UTF8);
        }
    }

    /// <summary>
    /// 最近打开的工程，记在基础设置库中
    /// </summary>
    public class ProHistory
    {
        public void InsertHistory(string projectFilePath)
        {
            BasicDB.Instance.RecordOpenProjectInfo(null, projectFilePath);
        }
    }
}
