// Stands in for DevExpress.XtraBars.Ribbon.RibbonPageGroup: a panel with the group's items on a ToolStrip and its caption below.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    public partial class RibbonPageGroup
    {
        private const int MaxWidth = 520;
        private int _bestWidth;
        private readonly Label _caption = new Label { Dock = DockStyle.Bottom, TextAlign = ContentAlignment.MiddleCenter };

        public RibbonPageGroup()
        {
            ToolStrip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, CanOverflow = false, LayoutStyle = ToolStripLayoutStyle.Flow };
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

        /// <summary>Width the group needs for its items in one row (items past MaxWidth flow into further rows) and its caption.</summary>
        internal int CalcBestWidth()
        {
            int itemsWidth = 0;
            foreach (ToolStripItem item in ToolStrip.Items)
            {
                if (item.Available)
                {
                    itemsWidth += item.GetPreferredSize(Size.Empty).Width + item.Margin.Horizontal;
                }
            }
            return Math.Max(Math.Min(itemsWidth, MaxWidth), TextRenderer.MeasureText(Text ?? string.Empty, _caption.Font).Width) + 8;
        }

        /// <summary>Height the group needs to show all its items in rows of the given width, with its caption.</summary>
        internal int CalcBestHeight(int width, int captionHeight)
        {
            int rowWidth = 0, rowHeight = 0, height = 0;
            foreach (ToolStripItem item in ToolStrip.Items)
            {
                if (!item.Available)
                {
                    continue;
                }
                Size size = item.GetPreferredSize(Size.Empty) + new Size(item.Margin.Horizontal, item.Margin.Vertical);
                if (rowWidth > 0 && rowWidth + size.Width > width)
                {
                    height += rowHeight;
                    rowWidth = rowHeight = 0;
                }
                rowWidth += size.Width;
                rowHeight = Math.Max(rowHeight, size.Height);
            }
            return height + rowHeight + captionHeight + 8;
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
