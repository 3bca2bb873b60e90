// Stands in for DevExpress.XtraEditors.LookUpEdit, built on a drop-down list ComboBox showing the DisplayMember of its data source's rows; EditValue is the ValueMember.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public partial class LookUpEdit : ComboBox
    {
        private object editValue;

        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties = new RepositoryItemLookUpEdit { Owner = this };
            SelectedIndexChanged += (s, e) => { if (SelectedIndex >= 0) editValue = Rows[SelectedIndex][Properties.ValueMember]; };
        }

        public RepositoryItemLookUpEdit Properties { get; }

        /// <summary>
        /// Only a DataTable or DataView gives rows in this stub; any other DataSource gives none,
        /// while DevExpress's LookUpEdit also binds lists of objects.
        /// </summary>
        private List<DataRow> Rows
        {
            get
            {
                var view = Properties.DataSource as DataView;
                var table = view != null ? view.ToTable() : Properties.DataSource as DataTable;
                return table == null ? new List<DataRow>() : table.Rows.Cast<DataRow>().ToList();
            }
        }

        private int IndexOf(object value)
        {
            return value == null || string.IsNullOrEmpty(Properties.ValueMember) ? -1 : Rows.FindIndex(r => Equals(Convert.ToString(r[Properties.ValueMember]), Convert.ToString(value)));
        }

        internal void RefreshItems()
        {
            Items.Clear();
            if (!string.IsNullOrEmpty(Properties.DisplayMember))
                foreach (DataRow row in Rows)
                    Items.Add(Convert.ToString(row[Properties.DisplayMember]));
            SelectedIndex = IndexOf(editValue);
        }

        public object EditValue
        {
            get { return editValue; }
            set { editValue = value; SelectedIndex = IndexOf(value); }
        }

        public object GetColumnValue(string fieldName)
        {
            int index = IndexOf(editValue);
            return index < 0 ? null : Rows[index][fieldName];
        }
    }
}
