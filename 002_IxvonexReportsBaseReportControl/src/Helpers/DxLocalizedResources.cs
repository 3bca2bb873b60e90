/*
 * Gives the editor caption resources through one ResourceManager, created on first use from the
 * embedded resources of this assembly.
 */
namespace Ixvonex.Reports.BaseReportControl.Helpers
{
    /// <summary>
    ///   The editor captions that replace the built-in ones, by StringId name.
    /// </summary>
    internal class DxLocalizedResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Created lazily and then reused; the base name must match the embedded resource's
                // full name.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Ixvonex.Reports.BaseReportControl.Helpers.DxLocalizedResources", typeof(DxLocalizedResources).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
