// Stands in for DevExpress.XtraBars.BarItem: a command shown as one ToolStrip item on each bar or ribbon group that links it.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public abstract partial class BarItem : Component
    {
        private readonly List<ToolStripItem> _links = new List<ToolStripItem>();
        private string _caption;
        private string _description;
        private bool _enabled = true;
        private BarItemVisibility _visibility = BarItemVisibility.Always;
        private BarItemLinkAlignment _alignment;

        public event ItemClickEventHandler ItemClick;

        public string Name { get; set; }
        public int Id { get; set; }
        public int ImageIndex { get; set; } = -1;
        /// <summary>
        /// Links in this stub show text only, whatever PaintStyle and ImageIndex hold, unlike
        /// DevExpress, which draws the item's glyph according to them.
        /// </summary>
        public BarItemPaintStyle PaintStyle { get; set; }
        public object Tag { get; set; }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; UpdateLinks(); }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; UpdateLinks(); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; UpdateLinks(); }
        }

        public BarItemVisibility Visibility
        {
            get { return _visibility; }
            set { _visibility = value; UpdateLinks(); }
        }

        public BarItemLinkAlignment Alignment
        {
            get { return _alignment; }
            set { _alignment = value; UpdateLinks(); }
        }

        /// <summary>Raises ItemClick as a click on one of the item's links does.</summary>
        public void PerformClick()
        {
            if (_enabled && ItemClick != null)
            {
                ItemClick(this, new ItemClickEventArgs(this));
            }
        }

        protected virtual ToolStripItem CreateLinkItem()
        {
            return new ToolStripButton();
        }

        internal ToolStripItem CreateLink()
        {
            ToolStripItem link = CreateLinkItem();
            link.Click += (sender, e) => PerformClick();
            _links.Add(link);
            UpdateLink(link);
            return link;
        }

        private void UpdateLinks()
        {
            foreach (ToolStripItem link in _links)
            {
                UpdateLink(link);
            }
        }

        protected virtual void UpdateLink(ToolStripItem link)
        {
            link.Name = Name;
            link.Text = _caption;
            link.ToolTipText = string.IsNullOrEmpty(_description) ? _caption : _description;
            link.Enabled = _enabled;
            // This stub has no customizing mode, so OnlyInCustomizing always hides the link;
            // DevExpress shows such items while bars are customized.
            link.Available = _visibility == BarItemVisibility.Always || _visibility == BarItemVisibility.OnlyInRuntime;
            link.Alignment = _alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            // Mono's strip does not lay out an item made available again by itself.
            link.Owner?.PerformLayout();
        }
    }
}
