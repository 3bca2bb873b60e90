/*
 * Looks up localized strings by token through one ResourceManager, built once over the Resource
 * type's resources. One overload uses the current UI culture; the other uses the culture passed
 * in.
 */
using System.Text;
using System.Resources;
using System.Globalization;

namespace CyvaLia.RPTCAnalysis.Localization
{
    public static class LocalizationProvider
    {
        private static ResourceManager _ResourceManager;

        static LocalizationProvider()
        {
            _ResourceManager = new ResourceManager(typeof(Resource));
        }

        /// <summary>
        /// A token with no resource yields null rather than an exception.
        /// </summary>
        public static string GetText(string token)
        {
            return _ResourceManager.GetString(token);
        }

        public static string GetText(string token, CultureInfo culture)
        {
            return _ResourceManager.GetString(token, culture);
        }
    }
}
