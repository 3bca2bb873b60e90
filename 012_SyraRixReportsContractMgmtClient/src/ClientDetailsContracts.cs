/*
 * Lists a client's active contracts and shows figures for the focused one. LoadData fetches the
 * contracts, fills empty names, sets captions and hides the id columns, then calls LoadContract.
 * LoadContract runs again on every focus change and rebinds the terms label and the five figure
 * grids for that contract, or clears them when there is none.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.ContractMgmtClients
{
    /// <summary>
    /// The client's contracts in force and, for the focused one, its payment terms, investment
    /// indicators, sales, expenses and efficiency.
    /// </summary>
    public class ClientDetailsContracts : CommonBaseControl
    {
        private DataTable contracts;
        internal GridControl gridContracts;
        internal GridView viewContracts;
        internal GridControl gridSales, gridExpenses, gridEfficiency, gridInvestments, gridIndicators;
        internal Label labelTerms;

        public ClientDetailsContracts()
        {
            InitializeComponent();
        }

        public int ContractsCount
        {
            // Zero for a new client or when the provider returned no table.
            get { return contracts == null ? 0 : contracts.Rows.Count; }
        }

        public void LoadData(int clientId, long addressId)
        {
            // A new client has no contracts to query, and the grid is bound to null.
            contracts = clientId > 0 ? DataProvider.GetActiveContracts(clientId) : null;
            if (contracts != null)
            {
                // Rows with an empty or null name get a placeholder, so the grid and the terms
                // label always show something.
                foreach (DataRow row in contracts.Rows.Cast<DataRow>().Where(r => string.IsNullOrEmpty(Convert.ToString(r["CONTRACT_NAME"]))))
                {
                    row["CONTRACT_NAME"] = Resource.NonameContract;
                }
            }
            gridContracts.DataSource = contracts;
            SetCaption("ID", Resource.FieldContractIDCaption);
            SetCaption("CONTRACT_NUM", Resource.FieldContractNumCaption);
            SetCaption("CONTRACT_NAME", Resource.FieldContractNameCaption);
            SetCaption("STATUS", Resource.FieldContractStatusCaption);
            SetCaption("SIGNED_DATE", Resource.FieldContractSignedDateCaption);
            SetCaption("VALID_TILL", Resource.FieldContractValidTillCaption);
            foreach (string hidden in new[] { "STATUS_ID", "PAYMENT_SCHEMA_ID", "PAYMENT_KIND_ID" })
            {
                // Passing null hides the column and leaves the field name as its caption.
                SetCaption(hidden, null);
            }
            // Wide enough for the whole captions ("Действует до").
            viewContracts.BestFitColumns();
            // Focus changes do not fire for the initial binding, so the figures for the first
            // focused row are loaded here.
            LoadContract();
        }

        private void SetCaption(string fieldName, string caption)
        {
            var column = viewContracts.Columns[fieldName];
            if (column != null)
            {
                column.Caption = caption ?? fieldName;
                column.Visible = caption != null;
            }
        }

        /// <summary> Shows the focused contract's figures; with no contracts, says so </summary>
        internal void LoadContract()
        {
            DataRow row = viewContracts.GetDataRow(viewContracts.FocusedRowHandle);
            int contractId = row == null ? 0 : ConvertEx.ToInt(row["ID"]);
            // For contract "12" named "A" with schema ID 2 and kind ID 1, the label reads "12 A: "
            // followed by the NAME of row 2 in PaymentSchemaList, a comma and the NAME of row 1 in
            // PaymentTypeList.
            labelTerms.Text = row == null ? Resource.NoContracts : string.Format("{0} {1}: {2}, {3}", row["CONTRACT_NUM"], row["CONTRACT_NAME"],
                Lookup(DataProvider.PaymentSchemaList, row["PAYMENT_SCHEMA_ID"]), Lookup(DataProvider.PaymentTypeList, row["PAYMENT_KIND_ID"]));
            // With no focused row, every figure grid is cleared instead of being queried with id
            // 0.
            gridSales.DataSource = row == null ? null : DataProvider.GetContractSales(contractId);
            gridExpenses.DataSource = row == null ? null : DataProvider.GetContractExpenses(contractId);
            gridEfficiency.DataSource = row == null ? null : DataProvider.GetContractEfficiency(contractId);
            gridInvestments.DataSource = row == null ? null : DataProvider.GetIndicatorsTable(contractId);
            gridIndicators.DataSource = row == null ? null : DataProvider.GetInvestmentDetails(contractId);
        }

        private static string Lookup(DataTable list, object id)
        {
            // Returns "-" when the list is null, the id is DBNull or no row matches; ids are
            // compared as ints, so differing numeric column types still match.
            DataRow row = list == null || id == DBNull.Value ? null : list.Rows.Cast<DataRow>().FirstOrDefault(r => Equals(ConvertEx.ToInt(r["ID"]), ConvertEx.ToInt(id)));
            return row == null ? "-" : Convert.ToString(row["NAME"]);
        }

        /// <summary>
        /// Controls docked later are laid out first, so adding the fill panel before the label and
        /// the top panel leaves the contract list on top, the terms below it and the figures in the
        /// remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            var top = new Panel { Dock = DockStyle.Top, Height = 120 };
            gridContracts = Grid(top, out viewContracts);
            viewContracts.FocusedRowChanged += (s, e) => LoadContract();
            labelTerms = new Label { Dock = DockStyle.Top, Height = 22, Text = Resource.NoContracts };

            var figures = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 4 };
            for (int i = 0; i < 3; i++)
            {
                figures.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3F));
            }
            figures.RowStyles.Add(new RowStyle(SizeType.Absolute, 20));
            figures.RowStyles.Add(new RowStyle(SizeType.Percent, 60));
            figures.RowStyles.Add(new RowStyle(SizeType.Absolute, 20));
            figures.RowStyles.Add(new RowStyle(SizeType.Percent, 40));
            GridView view;
            figures.Controls.Add(new Label { Text = "Продажи, дал", AutoSize = true }, 0, 0);
            figures.Controls.Add(new Label { Text = "Расходы", AutoSize = true }, 1, 0);
            figures.Controls.Add(new Label { Text = "Инвестиции по кварталам", AutoSize = true }, 2, 0);
            figures.Controls.Add(gridSales = Grid(null, out view), 0, 1);
            figures.Controls.Add(gridExpenses = Grid(null, out view), 1, 1);
            figures.Controls.Add(gridInvestments = Grid(null, out view), 2, 1);
            figures.Controls.Add(new Label { Text = "Эффективность", AutoSize = true }, 0, 2);
            figures.Controls.Add(new Label { Text = "Показатели инвестиций", AutoSize = true }, 1, 2);
            figures.Controls.Add(gridEfficiency = Grid(null, out view), 0, 3);
            figures.Controls.Add(gridIndicators = Grid(null, out view), 1, 3);
            Controls.Add(figures);
            Controls.Add(labelTerms);
            Controls.Add(top);
            Size = new Size(900, 600);
            // The figures keep room for several rows each; a smaller tab scrolls.
            AutoScroll = true;
            AutoScrollMinSize = new Size(0, 600);
        }

        private static GridControl Grid(Control parent, out GridView view)
        {
            var grid = new GridControl { Dock = DockStyle.Fill };
            view = new GridView(grid);
            view.OptionsBehavior.Editable = false;
            grid.MainView = view;
            // The figure grids are placed into table cells by the caller, so they pass no parent.
            if (parent != null)
            {
                parent.Controls.Add(grid);
            }
            return grid;
        }
    }
}
