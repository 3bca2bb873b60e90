// Stand-in for GMap.NET.WindowsForms.GMapMarker: a point on the map with tag and tooltip, drawn by OnRender.
using System.Drawing;

namespace GMap.NET.WindowsForms
{
    public enum MarkerTooltipMode
    {
        OnMouseOver,
        Never,
        Always
    }

    public abstract class GMapMarker
    {
        protected GMapMarker(PointLatLng position)
        {
            Position = position;
            IsVisible = true;
            Size = new Size(12, 12);
        }

        public PointLatLng Position { get; set; }

        public object Tag { get; set; }

        public string ToolTipText { get; set; }

        public MarkerTooltipMode ToolTipMode { get; set; }

        public bool IsVisible { get; set; }

        public Size Size { get; set; }

        public GMapOverlay Overlay { get; internal set; }

        /// <summary>Draws the marker centred on the given point of the control.</summary>
        public virtual void OnRender(Graphics g, Point local)
        {
            g.FillEllipse(Brushes.SteelBlue, local.X - Size.Width / 2, local.Y - Size.Height / 2, Size.Width, Size.Height);
        }
    }
}
