namespace CyvaLia.POCMappingData.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager("CyvaLia.POCMappingData.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string WnatToUpdatePOCCathPart1
        {
            get { return ResourceManager.GetString("WnatToUpdatePOCCathPart1", resourceCulture); }
        }

        internal static string WnatToUpdatePOCCathPart2
        {
            get { return ResourceManager.GetString("WnatToUpdatePOCCathPart2", resourceCulture); }
        }

        internal static string WaveNotSelected
        {
            get { return ResourceManager.GetString("WaveNotSelected", resourceCulture); }
        }

        internal static string StaffNotSelected
        {
            get { return ResourceManager.GetString("StaffNotSelected", resourceCulture); }
        }

        internal static string ChannelNotSelected
        {
            get { return ResourceManager.GetString("ChannelNotSelected", resourceCulture); }
        }

        internal static string NoWriteAccess
        {
            get { return ResourceManager.GetString("NoWriteAccess", resourceCulture); }
        }
    }
}
