/*
 * Base for the table tabs. It holds viewData, whose decimal columns mirror a grid view's columns,
 * and raises DataSourceChanged with a copy of it. Subclasses call EnsureViewDataStructure before
 * adding rows and FireEventDataSourceChanged after filling them.
 */
using System.ComponentModel;
using System.Data;
using CyvaLia.RPTCAnalysis.Data;
using CyvaLia.RPTCAnalysis.UserControls.Contracts.Delegates;
using DevExpress.XtraGrid.Views.Grid;

namespace CyvaLia.RPTCAnalysis.UserControls
{
    public abstract class V_TableBaseTab : BaseTabReport, IReportTab
    {
        internal event DataSourceChanged DataSourceChanged;
        internal DataTable viewData;

        public V_TableBaseTab()
        {
            InitializeComponent();
        }

        protected void EnsureViewDataStructure(GridView gridView)
        {
            // The columns are built once, from the first grid passed in. Later calls only clear
            // rows, so grid columns added afterwards never reach viewData.
            if (viewData != null)
            {
                viewData.Rows.Clear();
                return;
            }

            viewData = new DataTable();
            foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridView.Columns)
            {
                viewData.Columns.Add(column.FieldName, typeof(decimal));
            }
        }
        
        protected void FireEventDataSourceChanged()
        {
            // Listeners receive a copy, so changes they make do not touch viewData. With no
            // subscribers, or before any structure exists, nothing is sent.
            if (viewData != null && DataSourceChanged != null)
            {
                DataSourceChanged(viewData.Copy());
            }
        }

        #region Component Designer generated code
        
        protected override void  Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private IContainer components;
        
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
