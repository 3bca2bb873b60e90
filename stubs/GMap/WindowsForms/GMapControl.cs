// Stand-in for GMap.NET.WindowsForms.GMapControl: a Panel holding overlays, drawing their routes and markers fitted to the panel (no map tiles).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GMap.NET.WindowsForms
{
    public delegate void MarkerClick(GMapMarker item, MouseEventArgs e);

    public class GMapControl : Panel
    {
        private readonly ToolTip _toolTip = new ToolTip();
        private GMapMarker _hovered;

        public GMapControl()
        {
            DoubleBuffered = true;
            BackColor = Color.FromArgb(236, 240, 230);
            Overlays = new OverlayCollection(this);
            Zoom = 10;
        }

        public event MarkerClick OnMarkerClick;

        public Collection<GMapOverlay> Overlays { get; private set; }

        /// <summary>
        /// Setting Position moves nothing in the drawing, because FromLatLngToLocal always fits
        /// every visible point into the panel. GMap.NET centres the map on this point.
        /// </summary>
        public PointLatLng Position { get; set; }

        /// <summary>
        /// FromLatLngToLocal and OnPaint ignore Zoom here; in GMap.NET it sets the map scale.
        /// </summary>
        public double Zoom { get; set; }

        /// <summary>Centres on the markers of the overlay (all overlays when id is null); false when there are none.</summary>
        public bool ZoomAndCenterMarkers(string overlayId)
        {
            var points = Overlays.Where(o => overlayId == null || o.Id == overlayId).SelectMany(o => o.Markers).Where(m => m.IsVisible).Select(m => m.Position).ToList();
            if (points.Count == 0)
                return false;
            // Only Position changes here; GMap.NET also sets the zoom that fits the markers.
            Position = new PointLatLng((points.Min(p => p.Lat) + points.Max(p => p.Lat)) / 2, (points.Min(p => p.Lng) + points.Max(p => p.Lng)) / 2);
            Invalidate();
            return true;
        }

        /// <summary>Where a position falls on the control: the visible points are fitted into the client area.</summary>
        public Point FromLatLngToLocal(PointLatLng p)
        {
            var all = VisiblePoints().ToList();
            if (all.Count == 0)
                return new Point(Width / 2, Height / 2);
            double minLat = all.Min(x => x.Lat), maxLat = all.Max(x => x.Lat), minLng = all.Min(x => x.Lng), maxLng = all.Max(x => x.Lng);
            double kx = Math.Cos((minLat + maxLat) / 2 * Math.PI / 180);
            double spanX = Math.Max((maxLng - minLng) * kx, 1e-6), spanY = Math.Max(maxLat - minLat, 1e-6);
            const int pad = 24;
            double scale = Math.Min((Width - 2 * pad) / spanX, (Height - 2 * pad) / spanY);
            double offX = (Width - spanX * scale) / 2, offY = (Height - spanY * scale) / 2;
            return new Point((int)(offX + (p.Lng - minLng) * kx * scale), (int)(Height - offY - (p.Lat - minLat) * scale));
        }

        private IEnumerable<PointLatLng> VisiblePoints()
        {
            foreach (var o in Overlays.Where(o => o.IsVisibile))
            {
                foreach (var m in o.Markers.Where(m => m.IsVisible))
                    yield return m.Position;
                foreach (var r in o.Routes)
                    foreach (var p in r.Points)
                        yield return p;
            }
        }

        private GMapMarker MarkerAt(Point pt)
        {
            return Overlays.Where(o => o.IsVisibile).SelectMany(o => o.Markers).Where(m => m.IsVisible).LastOrDefault(m =>
            {
                var l = FromLatLngToLocal(m.Position);
                return Math.Abs(l.X - pt.X) <= Math.Max(m.Size.Width / 2, 4) && Math.Abs(l.Y - pt.Y) <= Math.Max(m.Size.Height / 2, 4);
            });
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            foreach (var o in Overlays.Where(o => o.IsVisibile))
                foreach (var r in o.Routes.Where(r => r.Points.Count > 1))
                    g.DrawLines(r.Stroke, r.Points.Select(FromLatLngToLocal).ToArray());
            foreach (var o in Overlays.Where(o => o.IsVisibile))
                foreach (var m in o.Markers.Where(m => m.IsVisible))
                {
                    var local = FromLatLngToLocal(m.Position);
                    m.OnRender(g, local);
                    // The Always-mode tooltip is drawn as bare black text beside the marker, not
                    // in GMap.NET's framed tooltip box.
                    if (m.ToolTipMode == MarkerTooltipMode.Always && !string.IsNullOrEmpty(m.ToolTipText))
                        g.DrawString(m.ToolTipText, Font, Brushes.Black, local.X + m.Size.Width / 2 + 2, local.Y - Font.Height / 2);
                }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var m = MarkerAt(e.Location);
            if (m == _hovered)
                return;
            _hovered = m;
            if (m != null && m.ToolTipMode == MarkerTooltipMode.OnMouseOver)
                _toolTip.Show(m.ToolTipText ?? string.Empty, this, e.X + 12, e.Y + 12);
            else
                _toolTip.Hide(this);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var m = MarkerAt(e.Location);
            if (m != null && OnMarkerClick != null)
                OnMarkerClick(m, e);
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            Invalidate();
        }

        private class OverlayCollection : Collection<GMapOverlay>
        {
            private readonly GMapControl _owner;

            public OverlayCollection(GMapControl owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, GMapOverlay item)
            {
                item.Control = _owner;
                base.InsertItem(index, item);
                _owner.Invalidate();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                _owner.Invalidate();
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                _owner.Invalidate();
            }
        }
    }
}
