// Stands in for DevExpress.XtraBars.Bar: a toolbar, built as a ToolStrip from its item links.
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public partial class Bar
    {
        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarOptions OptionsBar { get; } = new BarOptions();

        internal ToolStrip CreateToolStrip()
        {
            var toolStrip = new ToolStrip { Text = Text, GripStyle = ToolStripGripStyle.Hidden, Dock = System.Windows.Forms.DockStyle.Fill };
            // Mono lays out the overflow drop-down again when an item leaves it for the strip, over the place the strip
            // had just given that item: the strip is laid out once more, with every item's parent now settled.
            toolStrip.LayoutCompleted += (s, e) => toolStrip.LayoutEngine.Layout(toolStrip, new LayoutEventArgs(toolStrip, null));
            foreach (LinkPersistInfo info in LinksPersistInfo)
            {
                if (info.BeginGroup && toolStrip.Items.Count > 0)
                {
                    toolStrip.Items.Add(new ToolStripSeparator { Alignment = info.Item.Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left });
                }
                toolStrip.Items.Add(info.Item.CreateLink());
            }
            return toolStrip;
        }
    }
}
