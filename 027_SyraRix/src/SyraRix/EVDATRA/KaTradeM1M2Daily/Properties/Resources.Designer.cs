namespace SyraRix.EVDATRA.KaTradeM1M2Daily.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SyraRix.EVDATRA.KaTradeM1M2Daily.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        internal static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }
        
        internal static string DailikUserControl_Field_Description {
            get {
                return ResourceManager.GetString("DailikUserControl_Field_Description", resourceCulture);
            }
        }
        
        internal static string DailikUserControl_Field_Key {
            get {
                return ResourceManager.GetString("DailikUserControl_Field_Key", resourceCulture);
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
        
        internal static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        internal static string Distributor {
            get {
                return ResourceManager.GetString("Distributor", resourceCulture);
            }
        }
        
        internal static string Error_Date {
            get {
                return ResourceManager.GetString("Error_Date", resourceCulture);
            }
        }
        
        internal static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }
        
        internal static string FSMReport {
            get {
                return ResourceManager.GetString("FSMReport", resourceCulture);
            }
        }
        
        internal static string M1_2_TabCaption {
            get {
                return ResourceManager.GetString("M1_2_TabCaption", resourceCulture);
            }
        }
        
        internal static string MainHeader_M1 {
            get {
                return ResourceManager.GetString("MainHeader_M1", resourceCulture);
            }
        }
        
        internal static string MainHeader_M2 {
            get {
                return ResourceManager.GetString("MainHeader_M2", resourceCulture);
            }
        }
        
        internal static string MainHeader_M2_Plan {
            get {
                return ResourceManager.GetString("MainHeader_M2_Plan", resourceCulture);
            }
        }
        
        internal static string MainHeader_M2_WorstTT {
            get {
                return ResourceManager.GetString("MainHeader_M2_WorstTT", resourceCulture);
            }
        }
        
        internal static string NoData {
            get {
                return ResourceManager.GetString("NoData", resourceCulture);
            }
        }
        
        internal static string ReportMounth {
            get {
                return ResourceManager.GetString("ReportMounth", resourceCulture);
            }
        }
        
        internal static string SaveBeforeModifySettings {
            get {
                return ResourceManager.GetString("SaveBeforeModifySettings", resourceCulture);
            }
        }
        
        internal static string SaveData {
            get {
                return ResourceManager.GetString("SaveData", resourceCulture);
            }
        }
        
        internal static string WorkDay {
            get {
                return ResourceManager.GetString("WorkDay", resourceCulture);
            }
        }
        
        internal static string WorkDaysLeft {
            get {
                return ResourceManager.GetString("WorkDaysLeft", resourceCulture);
            }
        }
        
        internal static string Recalculate {
            get {
                return ResourceManager.GetString("Recalculate", resourceCulture);
            }
        }
    }
}
