using System.Text.RegularExpressions;

namespace MqUtilsNET
{
    /// <summary>
    /// Cleans an HTML mail body: drops its scripts and style sheets, keeps the markup.
    /// </summary>
    public static class MqHtmlUtils
    {
        public static string CleanHTML(string html)
        {
            return Regex.Replace(html ?? "", @"<(script|style)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase).Trim();
        }
    }
}
