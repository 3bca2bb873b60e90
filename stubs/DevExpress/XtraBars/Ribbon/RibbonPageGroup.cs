// Stands in for DevExpress.XtraBars.Ribbon.RibbonPageGroup: a panel with the group's items on a ToolStrip and its caption below.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    public partial class RibbonPageGroup
    {
        private int _bestWidth;
        private readonly Label _caption = new Label { Dock = DockStyle.Bottom, TextAlign = ContentAlignment.MiddleCenter };

        public RibbonPageGroup()
        {
            ToolStrip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, CanOverflow = false };
            Control = new Panel { BorderStyle = BorderStyle.FixedSingle };
            Control.Controls.Add(ToolStrip);
            Control.Controls.Add(_caption);
            ItemLinks = new RibbonPageGroupItemLinkCollection(this);
            // An item whose caption changes makes the ToolStrip lay out again; the ribbon then gives the group its new width.
            ToolStrip.Layout += (sender, e) =>
            {
                int width = CalcBestWidth();
                if (width != _bestWidth)
                {
                    _bestWidth = width;
                    if (Page != null && Page.Ribbon != null)
                    {
                        Page.Ribbon.PerformLayout();
                    }
                }
            };
        }

        public RibbonPageGroup(string text)
            : this()
        {
            Text = text;
        }

        public string Name { get; set; }
        public object Tag { get; set; }
        public bool ShowCaptionButton { get; set; }
        public RibbonPage Page { get; internal set; }
        public RibbonPageGroupItemLinkCollection ItemLinks { get; private set; }

        public string Text
        {
            get { return _caption.Text; }
            set { _caption.Text = value; Changed(); }
        }

        internal ToolStrip ToolStrip { get; private set; }
        internal Panel Control { get; private set; }

        internal int CaptionFontHeight
        {
            get { return _caption.Font.Height; }
        }

        /// <summary>Width the group needs for its items and its caption.</summary>
        internal int CalcBestWidth()
        {
            return Math.Max(ToolStrip.PreferredSize.Width, TextRenderer.MeasureText(Text ?? string.Empty, _caption.Font).Width) + 8;
        }

        internal void ApplyViewInfo(Rectangle bounds, int captionHeight)
        {
            Control.Bounds = bounds;
            _caption.Height = captionHeight;
            _caption.Visible = captionHeight > 0;
        }

        internal void Changed()
        {
            if (Page != null && Page.Ribbon != null)
            {
                Page.Ribbon.LayoutChanged();
            }
        }
    }
}
