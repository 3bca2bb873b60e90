namespace SyraRix.Reports.RouteManagement.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strings of the module, from Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("SyraRix.Reports.RouteManagement.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string CustomerWithoutRoutes
        {
            get { return ResourceManager.GetString("CustomerWithoutRoutes", resourceCulture); }
        }

        internal static string StrMsgBoxTitleRouteManagement
        {
            get { return ResourceManager.GetString("StrMsgBoxTitleRouteManagement", resourceCulture); }
        }

        internal static string StrSave
        {
            get { return ResourceManager.GetString("StrSave", resourceCulture); }
        }
    }
}
