// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit: the data source, display and value fields of a LookUpEdit.
using System.Drawing;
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
    }
}
