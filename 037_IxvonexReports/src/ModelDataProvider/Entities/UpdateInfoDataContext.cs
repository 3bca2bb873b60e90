/*
 * A LINQ to SQL context for the database named "SalesWorks" that reads update timestamps, either
 * as a table or through a stored procedure. The procedure method passes its own MethodInfo to
 * ExecuteMethodCall, so the Function and Parameter attributes give the procedure name and
 * parameter mapping. The result is cast to ISingleResult<UpdateTime>, and each row's "Prefvalue"
 * column fills LastUpdateDateTime.
 */
namespace Ixvonex.Reports.ModelDataProvider.Entities
{
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Reflection;
    using Ixvonex.Reports;
    using System;

    [global::System.Data.Linq.Mapping.DatabaseAttribute(Name="SalesWorks")]
    public partial class UpdateInfoDataContext : DataContext
    {
	
		/// <summary>
		/// Static, so every instance built without an explicit mapping source shares one
		/// attribute-based mapping.
		/// </summary>
		private static global::System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

		/// <summary>
		/// Takes the connection string from the application settings.
		/// </summary>
		public UpdateInfoDataContext() : 
				base(global::Ixvonex.Reports.Properties.Settings.Default.LDBConnectionString, mappingSource)
		{
		}
		
		public UpdateInfoDataContext(string connection) : 
				base(connection, mappingSource)
		{
		}
		
		public UpdateInfoDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}
		
		public UpdateInfoDataContext(string connection, MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		public UpdateInfoDataContext(System.Data.IDbConnection connection, MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
    	
        public System.Data.Linq.Table<UpdateTime> UpdateTimes
        {
            get
            {
                return this.GetTable<UpdateTime>();
            }
        }

        [Function(Name = "dbo.spDW_M_OffTrade_Get_UpdateTime")]
        public ISingleResult<UpdateTime> spDW_M_OffTrade_Get_UpdateTime([Parameter(Name = "Date", DbType = "DateTime")] DateTime? date)
        {
            // Passing date as a nullable means a null argument reaches the procedure as a database
            // NULL.
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), date);
            return ((ISingleResult<UpdateTime>)(result.ReturnValue));
        }
    }

    [global::System.Data.Linq.Mapping.TableAttribute(Name = "")]
    public partial class UpdateTime
    {
        private DateTime _LastUpdateDateTime;

        public UpdateTime()
        {
        }

        /// <summary>
        /// Storage makes LINQ to SQL write the private field directly when loading rows, without
        /// going through the setter.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "Prefvalue", Storage = "_LastUpdateDateTime")]
        public DateTime LastUpdateDateTime
        {
            get
            {
                return this._LastUpdateDateTime;
            }
            set
            {
                // The value is assigned only when it differs; no change notification is raised.
                if ((this._LastUpdateDateTime != value))
                {
                    this._LastUpdateDateTime = value;
                }
            }
        }   
    }
}
