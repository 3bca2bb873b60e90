using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Ixvonex.Reports.BaseReportControl.CommonControls.Addresses;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.MarketProgramms.UserControls
{
    /// <summary>
    /// Chooser of the customer level an activity works on (the levels its template allows);
    /// raises LevelSelected with the chosen level.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class UCSelectCustomerLevel : UserControl
    {
        internal ComboBoxEdit comboLevel;

        public event LevelChanged LevelSelected;

        public UCSelectCustomerLevel()
        {
            comboLevel = new ComboBoxEdit { Dock = DockStyle.Fill };
            comboLevel.SelectedIndexChanged += (s, e) =>
            {
                if (LevelSelected != null && SelectedLevel != null)
                { LevelSelected(SelectedLevel); }
            };
            Controls.Add(comboLevel);
            Height = comboLevel.Height;
        }

        public ComboBoxItem SelectedLevel
        {
            get { return comboLevel.SelectedItem as ComboBoxItem; }
        }

        /// <summary> Id of the chosen level; 0 when none. Setting an id the list lacks clears the choice </summary>
        public int SelectedLevelId
        {
            get { return SelectedLevel == null ? 0 : SelectedLevel.Id; }
            set
            {
                comboLevel.SelectedIndex = -1;
                foreach (ComboBoxItem item in comboLevel.Items)
                {
                    if (item.Id == value)
                    {
                        comboLevel.SelectedItem = item;
                    }
                }
            }
        }

        /// <summary> Fills the list from the rows of spDW_MP_GetActionLevelList </summary>
        public void SetLevels(DataTable levels)
        {
            comboLevel.Items.Clear();
            foreach (DataRow row in levels.Rows)
            {
                comboLevel.Items.Add(new ComboBoxItem { Id = ConvertEx.ToInt(row["Level_ID"]), Text = ConvertEx.ToString(row["LevelName"]) });
            }
        }
    }
}
