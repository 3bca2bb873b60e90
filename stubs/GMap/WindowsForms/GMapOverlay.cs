// Stand-in for GMap.NET.WindowsForms.GMapOverlay: a named layer of markers and routes.
using System.Collections.ObjectModel;

namespace GMap.NET.WindowsForms
{
    public class GMapOverlay
    {
        public GMapOverlay(string id)
        {
            Id = id;
            IsVisibile = true;
            Markers = new MarkerCollection(this);
            Routes = new Collection<GMapRoute>();
        }

        public string Id { get; private set; }

        public bool IsVisibile { get; set; }

        public GMapControl Control { get; internal set; }

        public Collection<GMapMarker> Markers { get; private set; }

        public Collection<GMapRoute> Routes { get; private set; }

        public void Clear()
        {
            Markers.Clear();
            Routes.Clear();
        }

        private class MarkerCollection : Collection<GMapMarker>
        {
            private readonly GMapOverlay _owner;

            public MarkerCollection(GMapOverlay owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Unlike GMap.NET, adding a marker does not repaint the control; it appears on the
            /// next paint.
            /// </summary>
            protected override void InsertItem(int index, GMapMarker item)
            {
                item.Overlay = _owner;
                base.InsertItem(index, item);
            }
        }
    }
}
