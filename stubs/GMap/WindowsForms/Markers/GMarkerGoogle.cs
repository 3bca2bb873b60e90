// Stand-in for GMap.NET.WindowsForms.Markers.GMarkerGoogle: a coloured pin.
using System.Drawing;

namespace GMap.NET.WindowsForms.Markers
{
    public enum GMarkerGoogleType
    {
        green,
        red,
        blue,
        yellow
    }

    public class GMarkerGoogle : GMapMarker
    {
        public GMarkerGoogle(PointLatLng p, GMarkerGoogleType type)
            : base(p)
        {
            Type = type;
        }

        public GMarkerGoogleType Type { get; private set; }

        /// <summary>
        /// Draws a black-ringed circle, not GMap.NET's pin image; types besides green, blue and
        /// yellow fill red.
        /// </summary>
        public override void OnRender(Graphics g, Point local)
        {
            Color color = Type == GMarkerGoogleType.green ? Color.Green : Type == GMarkerGoogleType.blue ? Color.RoyalBlue : Type == GMarkerGoogleType.yellow ? Color.Gold : Color.Red;
            using (var brush = new SolidBrush(color))
                g.FillEllipse(brush, local.X - Size.Width / 2, local.Y - Size.Height / 2, Size.Width, Size.Height);
            g.DrawEllipse(Pens.Black, local.X - Size.Width / 2, local.Y - Size.Height / 2, Size.Width, Size.Height);
        }
    }
}
