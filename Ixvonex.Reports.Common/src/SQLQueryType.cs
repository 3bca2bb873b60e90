namespace Ixvonex.Reports.Common
{
    /// <summary>
    /// Kind of result that a data access operation returns.
    /// </summary>
    public enum SQLQueryType
    {
        /// <summary>A DataSet with every result set.</summary>
        Select,
        /// <summary>No result: the rows affected only.</summary>
        NonQuery,
        /// <summary>The first column of the first row.</summary>
        Scalar,
        /// <summary>No database call: the data is supplied by code.</summary>
        Code
    }
}
