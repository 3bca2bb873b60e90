/*
 * Keeps filter selections as shared static state. GetShowTT and GetVisitFrequency turn UI labels
 * into a ShowTTEnum and an integer frequency, and each stores its result in LastShowTT or
 * LastVisitFrequency. GetOtherTTRoute reads from LastM1, so LastM1 must be set before it is
 * called.
 */
using System;
using System.Linq;
using SyraRix.Reports.RouteManagement.Model.Merch;
using SyraRix.Reports.RouteManagement.Model.Route;

namespace SyraRix.Reports.RouteManagement.Controller
{
    public static class FiltersHelper
    {
        /// <summary>
        /// Stands for the "Любой" label in GetVisitFrequency; LastVisitFrequency also starts with
        /// this value.
        /// </summary>
        public static int AnyFrequency = int.MaxValue;
        public static ShowTTEnum LastShowTT = ShowTTEnum.M2;
        public static int LastVisitFrequency = AnyFrequency;

        public static M1Model LastM1;
        public static RouteWithOutletsModel LastRoute;

        public static bool AllowHtmlText = true;
        public static string ValueColor = "#FF8C00";

        public static bool IsDebug = false;

        #region Public Methods

        public static ShowTTEnum GetShowTT(string value)
        {
            // Reset first, so any label other than the four exact, case-sensitive matches below
            // leaves Unknown.
            LastShowTT = ShowTTEnum.Unknown;

            if (value == "ТС")
            {
                LastShowTT = ShowTTEnum.Cust;
            }

            if (value == "М2")
            {
                LastShowTT = ShowTTEnum.M2;
            }

            if (value == "М1")
            {
                LastShowTT = ShowTTEnum.M1;
            }

            if (value == "Маршрут")
            {
                LastShowTT = ShowTTEnum.Route;
            }

            return LastShowTT;
        }

        private const string AnyFrequencyStr = "Любой";

        public static int GetVisitFrequency(string value)
        {
            // Any label other than the constant must be numeric: Convert.ToInt32 gives 0 for null
            // and throws FormatException on other text, and then LastVisitFrequency keeps its
            // previous value.
            LastVisitFrequency = value == AnyFrequencyStr ? AnyFrequency : Convert.ToInt32(value);
            return LastVisitFrequency;
        }

        public static RouteWithOutletsModel GetOtherTTRoute()
        {
            if (LastM1 != null)
            {
                // Also returns null when LastM1 has no route with RouteId 0.
                return LastM1.Routes.FirstOrDefault(r => r.RouteId == 0);
            }
            return null;
        }

        #endregion
    }
}
