// Stands in for DevExpress.XtraTreeList.TreeList: AfterCheckNode after the user ticks a node, and the menu options.
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList
    {
        public event NodeEventHandler AfterCheckNode;

        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            var node = e.Node.Tag as TreeListNode;
            if (e.Action != TreeViewAction.Unknown && node != null)
                AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
        }
    }
}
