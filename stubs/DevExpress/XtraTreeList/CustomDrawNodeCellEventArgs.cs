// Stands in for DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs: the cell of a node being drawn, with its value and bounds.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public partial class CustomDrawNodeCellEventArgs : EventArgs
    {
        public CustomDrawNodeCellEventArgs(Graphics graphics, Rectangle bounds, AppearanceObject appearance, TreeListNode node, TreeListColumn column)
        {
            Graphics = graphics; Bounds = bounds; Appearance = appearance; Node = node; Column = column;
            CellValue = node == null || column == null ? null : node.GetValue(column);
            // CellText starts as Convert.ToString of the raw value, not as DevExpress's formatted
            // display text.
            CellText = Convert.ToString(CellValue);
        }

        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public TreeListNode Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public object CellValue { get; private set; }
        public string CellText { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
}
