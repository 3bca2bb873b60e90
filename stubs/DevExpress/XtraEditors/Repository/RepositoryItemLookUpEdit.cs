// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit: the data source, display and value fields of a LookUpEdit;
// in a grid column it shows the display field of the row whose value field holds the cell's value.
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        private object dataSource;
        private string displayMember, valueMember;

        internal LookUpEdit Owner { get; set; }

        public object DataSource { get { return dataSource; } set { dataSource = value; Owner?.RefreshItems(); } }
        public string DisplayMember { get { return displayMember; } set { displayMember = value; Owner?.RefreshItems(); } }
        public string ValueMember { get { return valueMember; } set { valueMember = value; Owner?.RefreshItems(); } }
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public int DropDownRows { get; set; }
        public string NullText { get; set; }
        public Size PopupFormMinSize { get; set; }
        public bool ShowFooter { get; set; }
        public bool ShowHeader { get; set; }

        /// <summary>The display field of the data source's row with this value; the value itself when no row has it.</summary>
        public string GetDisplayText(object value)
        {
            DataRow row = FindRow(ValueMember, value);
            return row == null ? Convert.ToString(value) : Convert.ToString(row[DisplayMember]);
        }

        /// <summary>The value field of the data source's row with this display text; the text itself when no row has it.</summary>
        public object GetKeyValueByDisplayText(string displayText)
        {
            DataRow row = FindRow(DisplayMember, displayText);
            return row == null ? displayText : row[ValueMember];
        }

        private DataRow FindRow(string field, object value)
        {
            var view = DataSource as DataView;
            DataTable table = view != null ? view.Table : DataSource as DataTable;
            if (table == null || value == null || string.IsNullOrEmpty(DisplayMember) || string.IsNullOrEmpty(ValueMember)) return null;
            return table.Rows.Cast<DataRow>().FirstOrDefault(r => Convert.ToString(r[field]) == Convert.ToString(value));
        }
    }
}
