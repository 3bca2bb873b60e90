// Stands in for DevExpress.XtraTreeList.TreeList: CustomDrawNodeCell, each visible column of a node drawn in a cell of the column's width.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList
    {
        private CustomDrawNodeCellEventHandler customDrawNodeCell;

        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell
        {
            add { customDrawNodeCell += value; DrawMode = TreeViewDrawMode.OwnerDrawText; }
            remove { customDrawNodeCell -= value; }
        }

        /// <summary>The first column ends at its width from the left edge, so the other columns line up on every level.</summary>
        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            base.OnDrawNode(e);
            var node = e.Node.Tag as TreeListNode;
            if (customDrawNodeCell == null || node == null) { e.DrawDefault = true; return; }
            var appearance = new AppearanceObject { Font = Font };
            int x = e.Bounds.X;
            foreach (var column in Columns.Cast<TreeListColumn>().Where(c => c.Visible).ToList())
            {
                int right = x == e.Bounds.X ? Math.Max(column.Width, x + 20) : x + column.Width;
                var args = new CustomDrawNodeCellEventArgs(e.Graphics, new Rectangle(x, e.Bounds.Y, right - x, e.Bounds.Height), appearance, node, column);
                customDrawNodeCell(this, args);
                if (!args.Handled)
                    TextRenderer.DrawText(e.Graphics, args.CellText, Font, args.Bounds, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                x = right;
            }
        }
    }
}
