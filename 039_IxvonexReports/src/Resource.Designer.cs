namespace Ixvonex.Reports {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Ixvonex.Reports.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static string ReportOutlets {
            get {
                return ResourceManager.GetString("ReportOutlets");
            }
        }
    }
}
