using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using Ixvonex.Reports.DataAccess;

namespace Ixvonex.Reports.RPI.DataProvider.Providers
{
    /// <summary>
    /// Contains basic members of all RPI data providers.
    /// </summary>
    public abstract class DataProviderBase
    {
        #region Fields

        /// <summary>
        /// Built lazily by each provider's TableMapping, keyed as the provider looks it up.
        /// </summary>
        protected IDictionary<string, DataTableMapping> _tableMapping;

        private SqlConnection _databaseConnection;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name of the data provider module
        /// </summary>
        public abstract string ModuleName { get; }

        /// <summary>
        /// Gets the tables mapped as part of the provider.
        /// </summary>
        protected abstract IDictionary<string, DataTableMapping> TableMapping { get; }

        /// <summary>
        /// Gets the provider's connection to the reports database (the host's connection string).
        /// </summary>
        protected SqlConnection DatabaseConnection
        {
            get
            {
                if (_databaseConnection == null)
                {
                    _databaseConnection = new SqlConnection(DataAccessLayer.ConnectionString.ConnectionString);
                }
                return _databaseConnection;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A copy of the cached mapping for a new adapter: a mapping that already belongs to one
        /// adapter's collection cannot be added to another.
        /// </summary>
        protected DataTableMapping CopyOfTableMapping(string table)
        {
            return (DataTableMapping)((ICloneable)TableMapping[table]).Clone();
        }

        #endregion
    }
}
