/*
 * Builds file names for saving files. It replaces characters that names may not contain, finds a
 * free name by numbering, and shortens names to a length limit while avoiding reserved names.
 */
using System.Collections;
using System.IO;
using System.Linq;

namespace MqUtilsNET
{
    /// <summary>
    /// File-name helpers for saved attachments.
    /// </summary>
    public static class MqUtils
    {
        public static string GetValidFileName(string fileName)
        {
            // The added list turns Windows-reserved characters into '_' even where the platform's
            // own invalid list is shorter: "a:b?.txt" gives "a_b_.txt".
            return Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' })
                .Aggregate(fileName, (name, c) => name.Replace(c, '_'));
        }

        public static string GetUniqueFileName(string fullPath)
        {
            string folder = Path.GetDirectoryName(fullPath);
            string name = Path.GetFileNameWithoutExtension(fullPath);
            string extension = Path.GetExtension(fullPath);
            string unique = fullPath;
            // Returns fullPath when no file has that name; otherwise tries name(1).ext,
            // name(2).ext and so on. A taken "a.pdf" gives "a(1).pdf".
            for (int i = 1; File.Exists(unique); i++)
            {
                unique = Path.Combine(folder, name + "(" + i + ")" + extension);
            }
            return unique;
        }

        public static string ShortenFilenameToCharLimit(int maxChars, string fileName, ArrayList reserved)
        {
            string extension = Path.GetExtension(fileName);
            string name = Path.GetFileNameWithoutExtension(fileName);
            // Leaves one character below maxChars. With maxChars 10, "report_final.pdf" gets room
            // 5 and gives "repor.pdf". If that name is reserved, "_1" uses two of the five places
            // and gives "rep_1.pdf".
            int room = System.Math.Max(1, maxChars - 1 - extension.Length);
            string shortName = name.Substring(0, System.Math.Min(name.Length, room)) + extension;
            for (int i = 1; reserved.Contains(shortName); i++)
            {
                string suffix = "_" + i;
                shortName = name.Substring(0, System.Math.Max(0, System.Math.Min(name.Length, room - suffix.Length))) + suffix + extension;
            }
            return shortName;
        }
    }
}
