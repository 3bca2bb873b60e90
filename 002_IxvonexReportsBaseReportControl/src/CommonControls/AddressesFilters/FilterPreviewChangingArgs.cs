namespace Ixvonex.Reports.BaseReportControl.CommonControls.AddressesFilters
{
    using System.Collections.Generic;
    using System.Data.SqlClient;

    /// <summary>
    ///     Filter preview changing event arguments: the extra filter parameters that the outlet
    ///     queries take.
    /// </summary>
    public class FilterPreviewChangingArgs : System.EventArgs
    {
        private readonly List<SqlParameter> parameters = new List<SqlParameter>();

        public List<SqlParameter> Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        ///     New parameter objects on every read, so each command gets its own.
        /// </summary>
        public IEnumerable<SqlParameter> AsParametersList
        {
            get
            {
                foreach (SqlParameter p in parameters)
                {
                    yield return new SqlParameter(p.ParameterName, p.Value);
                }
            }
        }
    }
}
