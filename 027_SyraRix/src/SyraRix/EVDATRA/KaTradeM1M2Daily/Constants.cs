namespace SyraRix.EVDATRA.KaTradeM1M2Daily
{
    using System;

    /// <summary>
    /// Contains modele constants.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Daily M1 table id.
        /// </summary>
        internal static readonly Guid M1DaTabId = new Guid("96B6E8B3-5E10-496D-BAB6-CCEE876D64D7");
    }
}
