/*
 * Base class for the controls hosted inside report tabs. It keeps a back reference to the owning
 * tab, a loaded flag, and an UpdateMainView event that derived controls raise through
 * FireUpdateMainView. SetReadOnlyModeRecursively walks a control tree and makes editors, grids and
 * tree lists non-editable.
 */
using System;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.MarketProgramms.UserControls
{
    /// <summary>
    /// Hidden from the designer toolbox; the tabs create their controls in code and pass themselves
    /// in.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class CommonBaseControl : System.Windows.Forms.UserControl
    {
        #region Properties

        /// <summary>
        /// Set by the constructor that takes a tab and again by the tab's LoadControl. With the
        /// parameterless constructor it stays null until the control is placed on a tab.
        /// </summary>
        public  Tabs.CommonBaseTab ParentTab { get; set; }

        internal bool WasControlLoaded { get; set; }

        #endregion Properties

        #region Events

        public event EventHandler UpdateMainView;

        #endregion Events

        #region Constructors

        public CommonBaseControl() : base()
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The null check covers the case of no subscribers. The sender is this control and the
        /// arguments are empty.
        /// </summary>
        protected void FireUpdateMainView()
        {
            if (UpdateMainView != null)
            { UpdateMainView(this, new EventArgs()); }
        }

        public CommonBaseControl(Tabs.CommonBaseTab parentTab)
        {
            ParentTab = parentTab;
        }

        /// <summary>
        /// Null input is ignored. Only the children are processed, not the given control itself.
        /// Each child is handled by the first matching case, in the order editor, IControlReadOnly,
        /// grid, tree list. Only children matching none of these are recursed into, so controls
        /// nested inside a matched control are not visited.
        /// </summary>
        internal void SetReadOnlyModeRecursively(Control currentControl)
        {
            if (currentControl == null) { return; }

            foreach (Control control in currentControl.Controls)
            {
                if (control != null)
                {
                    // controls with "Properties" object
                    if (control is DevExpress.XtraEditors.BaseEdit)
                    {
                        (control as DevExpress.XtraEditors.BaseEdit).Properties.AllowFocused = false;
                        (control as DevExpress.XtraEditors.BaseEdit).Properties.ReadOnly = true;
                    }
                    else
                        // controls that implements IControlReadOnly interface
                        if (control is IControlReadOnly)
                        {
                            (control as IControlReadOnly).ReadOnly = true;
                        }
                        else
                            // grid controls
                            if (control is GridControl)
                            {
                                // disable "insert", "delete" buttons, if any
                                GridControl gridControl = control as GridControl;
                                // The navigator is turned off inside the view loop, so a grid with
                                // no views keeps it. foreach casts every view to GridView.
                                foreach (GridView gridView in gridControl.Views)
                                {
                                    // disable embedded navigator
                                    gridControl.UseEmbeddedNavigator = false;
                                    foreach (GridColumn column in gridView.Columns)
                                    {
                                        // set columns not editable
                                        column.OptionsColumn.AllowEdit = false;
                                        column.OptionsColumn.ReadOnly = true;
                                    }
                                }
                            }
                            else
                                // tree list controls
                                if (control is TreeList)
                                {
                                    TreeList treeList = control as TreeList;
                                    // Tree list columns are locked in the same way as grid
                                    // columns.
                                    foreach (TreeListColumn column in treeList.Columns)
                                    {
                                        // set columns not editable
                                        column.OptionsColumn.AllowEdit = false;
                                        column.OptionsColumn.ReadOnly = true;
                                    }
                                }
                                else
                                    if (control.HasChildren)
                                    {
                                        // Containers recurse, so editors nested at any depth below
                                        // them are reached.
                                        SetReadOnlyModeRecursively(control);
                                    }
                }
            }
        }
        #endregion Methods
    }
}
