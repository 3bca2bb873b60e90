/*
 * Exposes named localized strings from the SyraRix.Reports.M3KaTrade.Resource resources embedded
 * in this assembly. A single ResourceManager is created on first access and cached in a static
 * field. Every string property then asks it for the entry whose key matches the property name,
 * using the Culture override when one is set and the thread's current UI culture while it is null.
 * Because the field is static, setting Culture affects all later lookups through this class for
 * every caller.
 */
namespace SyraRix.Reports.M3KaTrade
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource
    {

        /// <summary>
        /// Stays null until ResourceManager is first read; the base name given there must match the
        /// embedded resource, or lookups throw MissingManifestResourceException.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null by default, which makes GetString fall back to the current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Holds no state: every member is static, so strings are read without creating an
        /// instance.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource()
        {
        }
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Creates the manager only on first use; later reads return the same instance.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name joins the namespace and class name, and the resources are
                    // looked up in the assembly that contains Resource.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SyraRix.Reports.M3KaTrade.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // Applies only to lookups made after the change; strings already read keep their
            // earlier text.
            set {
                resourceCulture = value;
            }
        }

        internal static string DataNotSaved
        {
            get
            {
                // Returns null when the key has no entry in the chosen culture or its fallbacks.
                return ResourceManager.GetString("DataNotSaved", resourceCulture);
            }
        }

        internal static string DataSaved
        {
            get
            {
                return ResourceManager.GetString("DataSaved", resourceCulture);
            }
        }

        internal static string Error_Date
        {
            get
            {
                return ResourceManager.GetString("Error_Date", resourceCulture);
            }
        }

        /// <summary>
        /// The key passed to GetString is the property name verbatim, so renaming a property
        /// without renaming its resource entry makes it return null.
        /// </summary>
        internal static string FSMReportHeader
        {
            get
            {
                return ResourceManager.GetString("FSMReportHeader", resourceCulture);
            }
        }

        internal static string Incorrect_Date
        {
            get
            {
                return ResourceManager.GetString("Incorrect_Date", resourceCulture);
            }
        }

        internal static string M1
        {
            get
            {
                return ResourceManager.GetString("M1", resourceCulture);
            }
        }

        internal static string M2
        {
            get
            {
                return ResourceManager.GetString("M2", resourceCulture);
            }
        }

        internal static string M3
        {
            get
            {
                return ResourceManager.GetString("M3", resourceCulture);
            }
        }

        internal static string M3_error
        {
            get
            {
                return ResourceManager.GetString("M3_error", resourceCulture);
            }
        }

        internal static string M3Off
        {
            get
            {
                return ResourceManager.GetString("M3Off", resourceCulture);
            }
        }

        internal static string MainHeader
        {
            get
            {
                return ResourceManager.GetString("MainHeader", resourceCulture);
            }
        }

        /// <summary>
        /// Each MainHeader_ variant is its own entry; a missing variant does not fall back to
        /// MainHeader.
        /// </summary>
        internal static string MainHeader_IndicatorsPlan
        {
            get
            {
                return ResourceManager.GetString("MainHeader_IndicatorsPlan", resourceCulture);
            }
        }

        internal static string MainHeader_M1
        {
            get
            {
                return ResourceManager.GetString("MainHeader_M1", resourceCulture);
            }
        }

        internal static string MainHeader_M2
        {
            get
            {
                return ResourceManager.GetString("MainHeader_M2", resourceCulture);
            }
        }

        internal static string MainHeader_M3
        {
            get
            {
                return ResourceManager.GetString("MainHeader_M3", resourceCulture);
            }
        }

        internal static string MainHeader_NetworkPlan
        {
            get
            {
                return ResourceManager.GetString("MainHeader_NetworkPlan", resourceCulture);
            }
        }

        internal static string MainHeader_SKUPlan
        {
            get
            {
                return ResourceManager.GetString("MainHeader_SKUPlan", resourceCulture);
            }
        }

        internal static string Morning
        {
            get
            {
                return ResourceManager.GetString("Morning", resourceCulture);
            }
        }

        internal static string Period
        {
            get
            {
                return ResourceManager.GetString("Period", resourceCulture);
            }
        }

        internal static string Ratings
        {
            get
            {
                return ResourceManager.GetString("Ratings", resourceCulture);
            }
        }

        /// <summary>
        /// Returns label text only; it is unrelated to the report date values set elsewhere.
        /// </summary>
        internal static string ReportDate
        {
            get
            {
                return ResourceManager.GetString("ReportDate", resourceCulture);
            }
        }

        internal static string ReportDay
        {
            get
            {
                return ResourceManager.GetString("ReportDay", resourceCulture);
            }
        }

        internal static string ReportMonth
        {
            get
            {
                return ResourceManager.GetString("ReportMonth", resourceCulture);
            }
        }

        internal static string SaveData
        {
            get
            {
                return ResourceManager.GetString("SaveData", resourceCulture);
            }
        }

        internal static string WorkDay
        {
            get
            {
                return ResourceManager.GetString("WorkDay", resourceCulture);
            }
        }

        /// <summary>
        /// WorkDay and WorkDays are distinct entries, each looked up on its own.
        /// </summary>
        internal static string WorkDays
        {
            get
            {
                return ResourceManager.GetString("WorkDays", resourceCulture);
            }
        }
    }
}
