// Stands in for System.Web.HttpUtility.HtmlDecode in part 003: under Mono, System.Web's own HttpUtility starts the
// web configuration system, which replaces the process's configuration (AppSettings then reads empty in the host).
namespace System.Web
{
    internal static class HttpUtility
    {
        public static string HtmlDecode(string s)
        {
            return System.Net.WebUtility.HtmlDecode(s);
        }
    }
}
