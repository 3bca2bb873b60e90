/*
 * Shows the client's contract status history in a read-only grid and colours green the rows whose
 * CHANGE_DATE falls within the period stored in the parent tab's preferences. LoadData rebinds the
 * grid and rebuilds the highlighting on every call, so it can be called again when the client or
 * the period changes.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SyraRix.Reports.ContractMgmtClients.Utility;

namespace SyraRix.Reports.ContractMgmtClients
{
    /// <summary>
    /// Status changes of the client's contracts; the changes made within the period chosen on the
    /// client list (the card tab's preferences) are highlighted.
    /// </summary>
    public class ClientDetailsHistory : CommonBaseControl
    {
        internal GridControl gridControl;
        internal GridView gridView;

        public ClientDetailsHistory(CommonBaseTab parentTab)
            : base(parentTab)
        {
            InitializeComponent();
        }

        public void LoadData(int clientId, long addressId)
        {
            // A client id of zero or less leaves the grid without data.
            gridControl.DataSource = clientId > 0 ? DataProvider.GetClientHistory(clientId) : null;
            if (gridView.Columns["CONTRACT_ID"] != null)
            {
                gridView.Columns["CONTRACT_ID"].Visible = false;
            }

            // Cleared first so repeated loads never stack conditions; no highlighting is added
            // without preferences or when the period ends before it starts.
            gridView.FormatConditions.Clear();
            UserPreferences preferences = ParentTab == null ? null : ParentTab.Preferences;
            if (preferences != null && preferences.DateFrom <= preferences.DateTo)
            {
                // For a period of 1 to 31 March the upper bound becomes 31 March 23:59:59, so a
                // change at 18:00 on the 31st is still green.
                var condition = new StyleFormatCondition
                {
                    Condition = FormatConditionEnum.Expression,
                    ApplyToRow = true,
                    // The period's last day counts whole.
                    Expression = HighlightingExpression.BuildDateRangeHighlightExpression(preferences.DateFrom, preferences.DateTo.AddDays(1).AddSeconds(-1), "CHANGE_DATE")
                };
                condition.Appearance.BackColor = Color.LightGreen;
                gridView.FormatConditions.Add(condition);
            }
        }

        private void InitializeComponent()
        {
            gridControl = new GridControl { Dock = DockStyle.Fill };
            gridView = new GridView(gridControl);
            gridView.OptionsBehavior.Editable = false;
            gridControl.MainView = gridView;
            Controls.Add(gridControl);
            Size = new Size(900, 500);
        }
    }
}
