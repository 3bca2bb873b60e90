namespace SyraRix.Reports.ThR.SummaryReport.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SyraRix.Reports.ThR.SummaryReport.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap AllFilters_24 {
            get {
                object obj = ResourceManager.GetObject("AllFilters_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Check_16 {
            get {
                object obj = ResourceManager.GetObject("Check_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Close_16 {
            get {
                object obj = ResourceManager.GetObject("Close_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DeleteFilter_16 {
            get {
                object obj = ResourceManager.GetObject("DeleteFilter_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Excel_24 {
            get {
                object obj = ResourceManager.GetObject("Excel_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ExcelFontName {
            get {
                return ResourceManager.GetString("ExcelFontName", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap FilterSave_24 {
            get {
                object obj = ResourceManager.GetObject("FilterSave_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FiltersManage_16 {
            get {
                object obj = ResourceManager.GetObject("FiltersManage_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FiltersManage_24 {
            get {
                object obj = ResourceManager.GetObject("FiltersManage_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap OwnFilters_24 {
            get {
                object obj = ResourceManager.GetObject("OwnFilters_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ReportSettings_24 {
            get {
                object obj = ResourceManager.GetObject("ReportSettings_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ShowHideGroups_24 {
            get {
                object obj = ResourceManager.GetObject("ShowHideGroups_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string strTemplate {
            get {
                return ResourceManager.GetString("strTemplate", resourceCulture);
            }
        }
        
        internal static byte[] TRSummaryReport_template {
            get {
                object obj = ResourceManager.GetObject("TRSummaryReport_template", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string txtWithoutFilter {
            get {
                return ResourceManager.GetString("txtWithoutFilter", resourceCulture);
            }
        }
    }
}
