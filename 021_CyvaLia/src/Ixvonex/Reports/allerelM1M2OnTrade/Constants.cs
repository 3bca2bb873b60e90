using System;
namespace Ixvonex.Reports.allerelM1M2OnTrade
{
    /// <summary>
    /// Содержит константы необходимые для отчета
    /// </summary>
    static class Constants
    {
        /// <summary>
        /// имя вкладки М1_B
        /// </summary>
        internal const string M1_B = "M1_B";

        /// <summary>
        /// M1 tabs
        /// </summary>
        internal static Guid[] M1Tabs
        {
            // Builds a new array on every read, so a caller that changes the returned array never
            // changes this list.
            get { return new Guid[] { M1ATabId, M1BTabId, M1CTabId }; }
        }

        /// <summary>
        /// M1 tabs Plan
        /// </summary>
        internal static Guid[] M1TabsPlan
        {
            // Holds only the A and B tabs; M1C is left out of the plan set.
            get { return new Guid[] { M1ATabId, M1BTabId }; }
        }

        /// <summary>
        /// M1A Tab Guid
        /// </summary>
        internal static readonly Guid M1ATabId = new Guid("0FB4E4F6-D55E-4352-AA5C-5FDD54150488");
        
        /// <summary>
        /// M1B Tab Guid
        /// </summary>
        internal static readonly Guid M1BTabId = new Guid("CE6CDCA1-4C3F-4D9D-8D8D-6DA71D7E9642");
        
        /// <summary>
        /// M1C Tab Guid
        /// </summary>
        internal static readonly Guid M1CTabId = new Guid("92D9E060-6B7D-40D5-97EB-FFE9B7D95871");
    }
}
