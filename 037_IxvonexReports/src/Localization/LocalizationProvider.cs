using System.Resources;

namespace Ixvonex.Reports.Localization
{
    public static class LocalizationProvider
    {
        /// <summary>
        /// Reads the same embedded resources as the generated Resource class.
        /// </summary>
        private static ResourceManager _resourceManager = new ResourceManager(typeof(Resource));

        /// <summary>
        /// Uses the current UI culture; an unknown token gives null.
        /// </summary>
        public static string GetText(string token)
        {
            return _resourceManager.GetString(token);
        }
    }
}
