// Stands in for DevExpress.XtraBars.BarDockControl: the strip along one side of the form that holds the bars docked there.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public partial class BarDockControl : Panel
    {
        internal void AddBar(ToolStrip toolStrip)
        {
            Controls.Add(toolStrip);
            if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
            {
                Height += toolStrip.PreferredSize.Height;
            }
            else
            {
                Width += toolStrip.PreferredSize.Width;
            }
        }
    }
}
