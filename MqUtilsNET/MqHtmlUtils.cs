using System.Text.RegularExpressions;
using System.Web;

namespace MqUtilsNET
{
    /// <summary>
    /// Turns an HTML mail body into plain text.
    /// </summary>
    public static class MqHtmlUtils
    {
        public static string CleanHTML(string html)
        {
            string text = Regex.Replace(html ?? "", @"<(script|style)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<(br|/p|/div|/tr|/li)[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            return HttpUtility.HtmlDecode(text).Trim();
        }
    }
}
