// Stands in for DevExpress.XtraGrid.Views.Base.BaseView: a view that a GridControl shows.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;

namespace DevExpress.XtraGrid.Views.Base
{
    public partial class BaseView : Component, ISupportInitialize
    {
        private GridControl gridControl;
        protected int updateLock;

        public string Name { get; set; } = string.Empty;
        public string PaintStyleName { get; set; }
        public object Tag { get; set; }

        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                if (gridControl == value) return;
                gridControl = value;
                if (value != null && !value.HasMainView) value.MainView = this;
                DataChanged();
            }
        }

        /// <summary>The list the view reads: a DataTable or DataSet is read through its DataView.</summary>
        public object DataSource { get { return ResolveList(gridControl == null ? null : gridControl.DataSource, gridControl == null ? null : gridControl.DataMember); } }

        internal static IList ResolveList(object source, string member)
        {
            var set = source as DataSet;
            if (set != null)
            {
                if (set.Tables.Count == 0) return null;
                return (string.IsNullOrEmpty(member) || !set.Tables.Contains(member) ? set.Tables[0] : set.Tables[member]).DefaultView;
            }
            var listSource = source as IListSource;
            if (listSource != null) return listSource.GetList();
            return source as IList;
        }

        public virtual void BeginUpdate() { updateLock++; }
        public virtual void EndUpdate() { if (--updateLock <= 0) { updateLock = 0; DataChanged(); } }
        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, while in DevExpress they bracket the
        /// initialization of the view's settings.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        public virtual void PostEditor() { gridControl?.CommitEdit(); }
        public virtual void RefreshData() { DataChanged(); }

        internal protected virtual void DataChanged() { if (updateLock == 0) gridControl?.RefreshDisplay(); }

        /// <summary>
        /// Saving and restoring the layout do nothing at this level of the stub, while DevExpress
        /// writes and reads the view's layout here.
        /// </summary>
        public virtual void SaveLayoutToStream(Stream stream) { }
        public virtual void RestoreLayoutFromStream(Stream stream) { }
    }
}
