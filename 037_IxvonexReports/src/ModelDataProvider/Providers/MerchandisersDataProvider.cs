/*
 * Data providers that run reporting stored procedures over one SQL connection, which the shared
 * base class creates on first use and closes on Dispose. The merchandiser and supervisor providers
 * build a context over that connection on each call and turn the procedure result into a list.
 * UpdateInfoDataProvider instead keeps one context for its whole lifetime. On Dispose it frees
 * that context before the base class closes the connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.ModelDataProvider.Entities;

namespace Ixvonex.Reports.ModelDataProvider.Providers
{
    public abstract class ModelDataProviderBase : IDisposable
    {
        private System.Data.SqlClient.SqlConnection _databaseConnection = null;
        #region Protected Members

        protected System.Data.SqlClient.SqlConnection DatabaseConnection
        {
            get
            {
                // The connection is only created here, not opened.
                if (this._databaseConnection == null)
                {
                    this._databaseConnection = new System.Data.SqlClient.SqlConnection(SettingProvider.ConnectionString);
                }
                return this._databaseConnection;
            }
        } 
        #endregion

        #region IDisposable Members

        public virtual void Dispose()
        {
            // If the connection was never created, Dispose does nothing.
            if (this._databaseConnection != null)
            {
                this._databaseConnection.Close();
            }
        } 
        #endregion
    }

    public class MerchandiserDataProvider : ModelDataProviderBase
    {
        #region Public Methods

        public List<Merchandiser> GetAll(int reportId)
        {
            var dataModel = new TradingStaffDataContext(this.DatabaseConnection);
            // ToList runs the procedure and reads every row before returning.
            return dataModel.spDW_MerchandisersGetList(reportId).ToList();
        } 
        #endregion
    }

    public class SupervisorDataProvider : ModelDataProviderBase
    {
        #region Public Methods

        public List<Supervisor> GetAll(int reportId)
        {
            var dataModel = new TradingStaffDataContext(this.DatabaseConnection);
            return dataModel.spDW_SupervisorsGetList(reportId).ToList();
        } 
        #endregion
    }
    public class UpdateInfoDataProvider : ModelDataProviderBase
    {
        private readonly UpdateInfoDataContext context;

        public UpdateInfoDataProvider()
        {
            // Reading DatabaseConnection here creates the connection as soon as the provider is
            // built.
            this.context = new UpdateInfoDataContext(this.DatabaseConnection);
        }
        #region IDisposable Members

        public override void Dispose()
        {
            this.context.Dispose();
            base.Dispose();
        }

        #endregion

        public IEnumerable<UpdateTime> GetUpdTime(DateTime date)
        {
            // The result is returned without being copied into a list, so it can be enumerated
            // only once and only before the provider is disposed.
            return this.context.spDW_M_OffTrade_Get_UpdateTime(date);
        }

        public void UpdateData()
        {
            int bakTimeOut = this.context.CommandTimeout;
            // A full update can run long, so the timeout is raised to 900 seconds for this one
            // command.
            this.context.CommandTimeout = 900;
            try
            {
                this.context.ExecuteCommand("exec sp_DW_Visits_With_Invoices_Update @isFullUpdate=1");
            }
            finally
            {
                // Restores the earlier timeout even if the command throws, so later calls on the
                // shared context keep their usual limit.
                this.context.CommandTimeout = bakTimeOut;
            }
        }
    }
}
