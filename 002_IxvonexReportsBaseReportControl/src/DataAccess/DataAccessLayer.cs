/*
 * Forwards each call unchanged to the shared data access layer of the same name, so report code
 * reaches the data base only through these four static methods.
 */
using System.Data;
using System.Data.SqlClient;

namespace Ixvonex.Reports.BaseReportControl.DataAccess
{
	/// <summary>
	/// The report framework's access to the data base, through the shared DataAccessLayer.
	/// </summary>
	public static class DataAccessLayer
	{
		public static void OpenConnection()
		{
			Ixvonex.Reports.DataAccess.DataAccessLayer.OpenConnection();
		}

		public static void CloseConnection()
		{
			Ixvonex.Reports.DataAccess.DataAccessLayer.CloseConnection();
		}

		/// <summary>
		/// procParams may be left out for a procedure without parameters; the result sets come back
		/// as one DataSet.
		/// </summary>
		public static DataSet ExecuteStoredProcedure(string name, params SqlParameter[] procParams)
		{
			return Ixvonex.Reports.DataAccess.DataAccessLayer.ExecuteStoredProcedure(name, procParams);
		}

		/// <summary>
		/// Runs the procedure for its effect only; nothing is returned.
		/// </summary>
		public static void ExecuteNonQueryStoredProcedure(string name, params SqlParameter[] procParams)
		{
			Ixvonex.Reports.DataAccess.DataAccessLayer.ExecuteNonQueryStoredProcedure(name, procParams);
		}
	}
}
