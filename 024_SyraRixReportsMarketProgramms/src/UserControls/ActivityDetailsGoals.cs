using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.BandedGrid;

namespace SyraRix.Reports.MarketProgramms.UserControls
{
    /// <summary>
    /// Goals of an activity: plan and fact volumes of its outlets by month of the activity period,
    /// in the bands "План" and "Факт".
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ActivityDetailsGoals : CommonBaseControl
    {
        private readonly ActivityDetailsControl owner;
        private GridControl gridControl;
        internal BandedGridView bandedView;
        private string savedFilter;

        public ActivityDetailsGoals(ActivityDetailsControl owner)
        {
            this.owner = owner;
            gridControl = new GridControl { Dock = DockStyle.Fill };
            bandedView = new BandedGridView(gridControl);
            bandedView.OptionsBehavior.Editable = false;
            gridControl.MainView = bandedView;
            Controls.Add(gridControl);
        }

        public GridControl BandedGrid
        {
            get { return gridControl; }
        }

        public void LoadData()
        {
            ActivityDetailsDTO activity = owner.controlCommon.Activity;
            DataTable dt = DataProvider.GetPlansFacts(owner.ActivityId, activity.ActivityStart, activity.ActivityEnd, true);
            gridControl.DataSource = dt;
            if (dt != null && bandedView.Bands.Count == 0)
            {
                GridBand month = bandedView.Bands.AddBand("Месяц");
                GridBand plan = bandedView.Bands.AddBand("План");
                GridBand fact = bandedView.Bands.AddBand("Факт");
                foreach (BandedGridColumn column in bandedView.Columns)
                {
                    column.OwnerBand = column.FieldName.StartsWith("Plan") ? plan : column.FieldName.StartsWith("Fact") ? fact : month;
                }
            }
            WasControlLoaded = true;
        }

        /// <summary> Export takes every row: the filter is put aside until RestoreAfterExport </summary>
        public void PrepareToExport()
        {
            savedFilter = bandedView.ActiveFilterString;
            bandedView.ActiveFilterString = string.Empty;
        }

        public void RestoreAfterExport()
        {
            bandedView.ActiveFilterString = savedFilter;
        }
    }
}
