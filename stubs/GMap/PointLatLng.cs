// Stand-in for GMap.NET.PointLatLng: a geographic position in degrees.
namespace GMap.NET
{
    public struct PointLatLng
    {
        public PointLatLng(double lat, double lng)
        {
            Lat = lat;
            Lng = lng;
        }

        public double Lat { get; set; }

        public double Lng { get; set; }

        public override string ToString()
        {
            return "{Lat=" + Lat + ", Lng=" + Lng + "}";
        }
    }
}
