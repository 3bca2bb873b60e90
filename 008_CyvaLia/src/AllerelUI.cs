/*
 * Exposes the report to a host application through MEF as an IStartupClass. ShowUI rewrites the
 * host's SqlClient connection string in OLE DB form and opens the shared DM connection. It then
 * runs Prepare and asks for an action in a modal form. Only on OK does it build the report control
 * and caption. CloseUI saves the pivot layout, and AllowClose never blocks closing.
 */
using System;
using System.Data.SqlClient;
using ModularWinApp.Core.Interfaces;
using Ixvonex.Reports.DataAccess;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using System.Reflection;

namespace CyvaLia
{
	[Export(typeof(IStartupClass)), ExportMetadata("ModuleName", "allerelAUPivotReport.dll")]
	public class AllerelUI : IStartupClass
	{
		private AllerelUIControl _reportControl;
        private string _reportCaption;

        public Control ReportControl
        {
            get { return _reportControl; }
        }

        public string ReportCaption
        {
            get { return _reportCaption; }
        }

        public string GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

		/// <summary>
		/// Returns 0 only when the dialog was confirmed, and 1 when it was cancelled or anything
		/// threw. ReportControl and ReportCaption keep their previous values, null at first, unless
		/// 0 is returned.
		/// </summary>
		public int ShowUI(int reportId, string reportCaption)
		{
			string connectionString;
            string connectionStringFormat = "Provider=SQLOLEDB.1;Integrated Security=SSPI;Persist Security Info=False;Initial Catalog={0};Data Source={1};" +
                                          "Use Procedure for Prepare=1;Auto Translate=True;Packet Size=4096;Use Encryption for Data=False;" +
                                          "Tag with column collation when possible=False;";
            string connectionStringSQLAuthFormat = "Provider=SQLOLEDB.1;Password={0};Persist Security Info=True;User ID={1};Initial Catalog={2};Data Source={3};" +
                                          "Use Procedure for Prepare=1;Auto Translate=True;Packet Size=4096;Use Encryption for Data=False;" +
                                          "Tag with column collation when possible=False";

			try
			{
                ReportOptions.ReportTitle = reportCaption;

                // Copies catalog, server and, for SQL authentication only, user and password from
                // the host string into the matching OLE DB format.
                SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder(HostConfiguration.DBSqlConnection);
                if (csb.IntegratedSecurity)
                    connectionString = string.Format(connectionStringFormat, csb.InitialCatalog, csb.DataSource);
                else
                    connectionString = string.Format(connectionStringSQLAuthFormat, csb.Password, csb.UserID, csb.InitialCatalog, csb.DataSource);

                // Connect must come before Connection.Open, and Prepare runs only after the
                // connection is open.
                DM.Connect(connectionString);
				DM.Connection.Open();

                AllerelUIControl.Prepare();

                using (InputReportDataForm form = new InputReportDataForm())
                {
                    form.ReportName = reportCaption;
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // For example, caption "Sales" and action "Spring" give "Sales Spring".
                        _reportCaption = reportCaption + " " + form.ActionName;
                        _reportControl = new AllerelUIControl();
                        form.ReportName = _reportCaption;
                    }
                    else 
                        return 1;
                }
                return 0;
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// After the error is shown, the connection is closed and execution falls through
				// to return 1.
				DM.Connection.Close();
			}
			return 1;
		}

		public void CloseUI()
		{
            try
            {
                ReportOptions.SaveOptions();
            }
            catch (Exception e)
            {
                // SaveOptions catches its own errors, so this only reports exceptions raised
                // outside its try block.
                MessageBox.Show("Ошибка: " + e.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}
		public bool AllowClose()
		{
			return true;
		}
	}
}
