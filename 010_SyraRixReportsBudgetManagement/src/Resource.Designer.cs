namespace SyraRix.Reports.BudgetManagement {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("SyraRix.Reports.BudgetManagement.Resource", typeof(Resource).Assembly);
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

        internal static string AllChannels {
            get {
                return ResourceManager.GetString("AllChannels", resourceCulture);
            }
        }

        internal static string Drawer_Cost {
            get {
                return ResourceManager.GetString("Drawer_Cost", resourceCulture);
            }
        }

        internal static string Drawer_Sale {
            get {
                return ResourceManager.GetString("Drawer_Sale", resourceCulture);
            }
        }

        internal static string Drawer_Maco {
            get {
                return ResourceManager.GetString("Drawer_Maco", resourceCulture);
            }
        }

        internal static string EmptyCell {
            get {
                return ResourceManager.GetString("EmptyCell", resourceCulture);
            }
        }

        internal static string ImportError_FirstRow {
            get {
                return ResourceManager.GetString("ImportError_FirstRow", resourceCulture);
            }
        }

        internal static string ImportError_WrongYear {
            get {
                return ResourceManager.GetString("ImportError_WrongYear", resourceCulture);
            }
        }

        internal static string ImportError_SecondRow {
            get {
                return ResourceManager.GetString("ImportError_SecondRow", resourceCulture);
            }
        }
    }
}
