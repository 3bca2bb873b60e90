// Stands in for DevExpress.XtraTreeList.TreeList's printing: a link prints the visible columns of every node, indented by level.
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList : IPrintable
    {
        IEnumerable<string[]> IPrintable.GetPrintRows()
        {
            var columns = Columns.Cast<Columns.TreeListColumn>().Where(c => c.Visible).ToList();
            var rows = new List<string[]> { columns.Select(c => c.GetCaption()).ToArray() };
            Nodes.Accept(new TreeListOperationDelegate(n => rows.Add(columns.Select((c, i) => (i == 0 ? new string(' ', 2 * n.Level) : string.Empty) + n.GetDisplayText(c.FieldName)).ToArray())));
            return rows;
        }
    }
}
