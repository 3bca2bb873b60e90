namespace Ixvonex.Reports
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resource() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ixvonex.Reports.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Ratings {
            get {
                return ResourceManager.GetString("Ratings", resourceCulture);
            }
        }
        
        internal static string SaveData {
            get {
                return ResourceManager.GetString("SaveData", resourceCulture);
            }
        }
        
        internal static string DataNotSaved {
            get {
                return ResourceManager.GetString("DataNotSaved", resourceCulture);
            }
        }
        
        internal static string DataSaved {
            get {
                return ResourceManager.GetString("DataSaved", resourceCulture);
            }
        }
        
        internal static string MainHeader {
            get {
                return ResourceManager.GetString("MainHeader", resourceCulture);
            }
        }
        
        internal static string M3 {
            get {
                return ResourceManager.GetString("M3", resourceCulture);
            }
        }
        
        internal static string ReportDay {
            get {
                return ResourceManager.GetString("ReportDay", resourceCulture);
            }
        }
        
        internal static string ReportMounth {
            get {
                return ResourceManager.GetString("ReportMounth", resourceCulture);
            }
        }
        
        internal static string WorkDays {
            get {
                return ResourceManager.GetString("WorkDays", resourceCulture);
            }
        }
        
        internal static string WorkDay {
            get {
                return ResourceManager.GetString("WorkDay", resourceCulture);
            }
        }
        
        internal static string ReportDate {
            get {
                return ResourceManager.GetString("ReportDate", resourceCulture);
            }
        }
        
        internal static string Page6_3 {
            get {
                return ResourceManager.GetString("Page6_3", resourceCulture);
            }
        }
        
        internal static string Page6_4 {
            get {
                return ResourceManager.GetString("Page6_4", resourceCulture);
            }
        }
        
        internal static string SettingsCaption {
            get {
                return ResourceManager.GetString("SettingsCaption", resourceCulture);
            }
        }
        
        internal static string CurrentDate {
            get {
                return ResourceManager.GetString("CurrentDate", resourceCulture);
            }
        }
        
        internal static string AddRatings {
            get {
                return ResourceManager.GetString("AddRatings", resourceCulture);
            }
        }
        
        internal static string ErrorSelectM3 {
            get {
                return ResourceManager.GetString("ErrorSelectM3", resourceCulture);
            }
        }
        
        internal static string ErrorReportDate {
            get {
                return ResourceManager.GetString("ErrorReportDate", resourceCulture);
            }
        }
        
        internal static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
    }
}
