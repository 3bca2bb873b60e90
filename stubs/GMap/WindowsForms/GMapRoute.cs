// Stand-in for GMap.NET.WindowsForms.GMapRoute: a named line through points, with its length.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GMap.NET.WindowsForms
{
    public class GMapRoute
    {
        public GMapRoute(IEnumerable<PointLatLng> points, string name)
        {
            Points = new List<PointLatLng>(points);
            Name = name;
            Stroke = new Pen(Color.MediumBlue, 3);
        }

        public string Name { get; set; }

        public List<PointLatLng> Points { get; private set; }

        public Pen Stroke { get; set; }

        /// <summary>Length in kilometres along the points (great-circle legs).</summary>
        public double Distance
        {
            get
            {
                double km = 0;
                for (int i = 1; i < Points.Count; i++)
                {
                    double la1 = Points[i - 1].Lat * Math.PI / 180, la2 = Points[i].Lat * Math.PI / 180;
                    double dLa = la2 - la1, dLo = (Points[i].Lng - Points[i - 1].Lng) * Math.PI / 180;
                    double a = Math.Sin(dLa / 2) * Math.Sin(dLa / 2) + Math.Cos(la1) * Math.Cos(la2) * Math.Sin(dLo / 2) * Math.Sin(dLo / 2);
                    // Each leg uses the haversine formula on a 6371 km sphere. GMap.NET's own
                    // route uses 6378.137 km, so lengths here come out about 0.11% shorter.
                    km += 6371.0 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
                }
                return km;
            }
        }
    }
}
