/*
 * Reads and trims every line once, at construction. Read then walks the lines, tracking the
 * current section, and returns the first matching key's trimmed value, or "" when none matches.
 * Keys that come before any header belong to section "".
 */
using System.IO;
using System.Linq;

namespace VNDBUtils
{
    /// <summary>
    /// Reads "key=value" lines of a [section] of an ini file.
    /// </summary>
    public class VNIniMgr
    {
        private readonly string[] _lines;

        public VNIniMgr(string iniPath)
        {
            _lines = File.ReadAllLines(iniPath).Select(l => l.Trim()).ToArray();
        }

        public string Read(string key, string section)
        {
            string current = "";
            foreach (string line in _lines)
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2);
                }
                else if (string.Equals(current, section, System.StringComparison.OrdinalIgnoreCase) && line.Contains("=")
                    && string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, System.StringComparison.OrdinalIgnoreCase))
                {
                    // Splits at the first '=', so "a = b=c" yields "b=c" for key "a".
                    return line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            return "";
        }
    }
}
