namespace Ixvonex.Reports.DataAccess
{
    #region Classes
    /// <summary>
    /// Control host configuration settings.
    /// </summary>
    public class HostConfiguration
    {
        #region Properties
        /// <summary>
        /// Gets a value that represents a Data Base sql connection string.
        /// </summary>
        /// <returns>A Data Base sql connection string.</returns>
        public static string DBSqlConnection { get; set; }
        #endregion
    }
    #endregion
}
