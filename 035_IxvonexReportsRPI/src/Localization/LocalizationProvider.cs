/*
 * Looks up localized strings by key from the Resource type's resources, for either the current UI
 * culture or a culture the caller passes in.
 */
using System.Globalization;
using System.Resources;

namespace Ixvonex.Reports.RPI.Localization
{
    public static class LocalizationProvider
    {
        private static ResourceManager _resourceManager = new ResourceManager(typeof (Resource));

        public static string GetText(string token)
        {
            return _resourceManager.GetString(token);
        }

        /// <summary>
        /// Missing keys fall back through parent cultures to the neutral resources, and null comes
        /// back if none holds the key.
        /// </summary>
        public static string GetText(string token, CultureInfo culture)
        {
            return _resourceManager.GetString(token, culture);
        }
    }
}
