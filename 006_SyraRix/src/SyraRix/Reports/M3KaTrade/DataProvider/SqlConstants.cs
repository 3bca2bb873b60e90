namespace SyraRix.Reports.M3KaTrade.DataProvider
{
    /// <summary>
    /// Constants of the procedures' parameters.
    /// </summary>
    public static class SqlConstants
    {
        /// <summary>
        /// Separator of the ids in an id list ("12,15,20").
        /// </summary>
        public const string DELIMITER_ID_LIST = ",";
    }
}
