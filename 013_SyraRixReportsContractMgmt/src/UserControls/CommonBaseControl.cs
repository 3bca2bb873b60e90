using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace SyraRix.Reports.ContractMgmt.UserControls
{
    /// <summary>
    /// Base for the controls placed in a tab; ParentTab links back to the hosting tab and MainData
    /// is the contract they show, shared by all sub-tabs of one contract.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class CommonBaseControl : XtraUserControl
    {
        #region Properties

        public CommonBaseTab ParentTab { get; set; }

        public CommonBaseExternalData MainData { get; set; }

        #endregion Properties

        #region Constructors

        public CommonBaseControl()
        {
        }

        public CommonBaseControl(CommonBaseTab parentTab)
        {
            ParentTab = parentTab;
        }

        #endregion Constructors

        #region Methods

        /// <summary> Reads the tab's data for MainData's contract </summary>
        public virtual void LoadData()
        {
        }

        /// <summary> Message telling what is wrong on the tab, or null when it may be saved </summary>
        public virtual string ValidateData()
        {
            return null;
        }

        /// <summary> Writes the tab's data for MainData's contract (which exists by now) </summary>
        public virtual void SaveData()
        {
        }

        /// <summary> A grid with one view, docked, read-only unless told otherwise </summary>
        protected static GridControl CreateGrid(Control parent, DockStyle dock, bool editable, out GridView view)
        {
            var grid = new GridControl { Dock = dock };
            view = new GridView(grid);
            view.OptionsBehavior.Editable = editable;
            grid.MainView = view;
            parent.Controls.Add(grid);
            return grid;
        }

        protected static void BindCombo(ComboBox combo, DataTable table, string valueMember, string displayMember)
        {
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.DisplayMember = displayMember;
            combo.ValueMember = valueMember;
            combo.DataSource = table;
        }

        protected static string GetTabText(ContractDetailsTabType type)
        {
            switch (type)
            {
                case ContractDetailsTabType.Advert: return Resource.TabAdvert;
                case ContractDetailsTabType.Investments: return Resource.TabInvestment;
                case ContractDetailsTabType.Conditions: return Resource.TabConditions;
                case ContractDetailsTabType.Addresses: return Resource.TabAddresses;
                case ContractDetailsTabType.ControlGroup: return Resource.TabControlGroup;
                default: return Resource.TabInfo;
            }
        }

        #endregion Methods
    }
}
