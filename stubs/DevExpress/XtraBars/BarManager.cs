// Stands in for DevExpress.XtraBars.BarManager: on EndInit it docks each bar's ToolStrip into the form's dock controls.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public partial class BarManager : Component, ISupportInitialize
    {
        public BarManager()
        {
        }

        public BarManager(IContainer container)
        {
            container.Add(this);
        }

        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<object> RepositoryItems { get; } = new List<object>();
        public Control Form { get; set; }
        public object Images { get; set; }
        public int MaxItemId { get; set; }
        public bool AllowCustomization { get; set; }
        public bool AllowMoveBarOnToolbar { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool AllowShowToolbarsPopup { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            // Designers add the dock controls in the order top, bottom, left, right.
            DockStyle[] sides = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };
            for (int i = 0; i < DockControls.Count && i < sides.Length; i++)
            {
                // Sides are given by list position here, replacing whatever Dock each dock control
                // was given before EndInit.
                DockControls[i].Dock = sides[i];
                DockControls[i].Size = new System.Drawing.Size(0, 0);
            }
            foreach (Bar bar in Bars)
            {
                // Each bar becomes a WinForms ToolStrip in this stub, whereas DevExpress's
                // BarManager paints its bars itself.
                ToolStrip toolStrip = bar.CreateToolStrip();
                BarDockControl dockControl = DockControls.Find(d => d.Dock == ToDockStyle(bar.DockStyle));
                if (dockControl != null)
                {
                    dockControl.AddBar(toolStrip);
                }
                else if (Form != null)
                {
                    toolStrip.Dock = ToDockStyle(bar.DockStyle);
                    Form.Controls.Add(toolStrip);
                }
            }
        }

        private static DockStyle ToDockStyle(BarDockStyle style)
        {
            switch (style)
            {
                case BarDockStyle.Left: return DockStyle.Left;
                case BarDockStyle.Right: return DockStyle.Right;
                case BarDockStyle.Bottom: return DockStyle.Bottom;
                case BarDockStyle.Top: return DockStyle.Top;
                default: return DockStyle.None;
            }
        }
    }
}
