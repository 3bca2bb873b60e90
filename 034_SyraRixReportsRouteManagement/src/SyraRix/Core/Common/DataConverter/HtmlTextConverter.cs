using System.Text.RegularExpressions;

namespace SyraRix.Core.Common.DataConverter
{
    /// <summary>
    /// Turns the tagged text of the models (&lt;br&gt;, &lt;color=..&gt;) into plain text.
    /// </summary>
    public static class HtmlTextConverter
    {
        public static string ToPlainText(string html)
        {
            if (html == null)
            {
                return null;
            }

            string text = Regex.Replace(html, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            return Regex.Replace(text, @"</?color[^>]*>", string.Empty, RegexOptions.IgnoreCase);
        }
    }
}
