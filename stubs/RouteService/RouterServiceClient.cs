// Stand-in for the route service's WCF client (RouterServiceClient): answers BuildRoute in process from the points it is sent (great-circle distances, nearest neighbour + 2-opt ordering).
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace SyraRix.Reports.RouteManagement.WcfRouterService
{
    public class RouterServiceClient
    {
        public RouterServiceClient()
        {
            Endpoint = new ServiceEndpoint(new ContractDescription("IRouterService", "http://tempuri.org/"));
            ChannelFactory = new RouterServiceChannelFactory(Endpoint);
        }

        public RouterServiceChannelFactory ChannelFactory { get; private set; }

        public ServiceEndpoint Endpoint { get; private set; }

        public RouteResult BuildRoute(RouteParams param)
        {
            // After Close or Abort this throws a plain ObjectDisposedException, where a WCF client
            // throws its subclass CommunicationObjectDisposedException.
            if (_closed)
                throw new ObjectDisposedException("RouterServiceClient");

            var result = new RouteResult { ErrorMessage = string.Empty };
            GeoPoint[] points = param == null ? null : param.Points;
            if (points == null || points.Length == 0)
            {
                result.ErrorCode = -2;
                result.ErrorMessage = "Нет точек для построения маршрута";
                return result;
            }

            var rejected = new List<int>();
            var order = new List<int>();
            for (int i = 0; i < points.Length; i++)
            {
                if (IsValid(points[i]))
                    order.Add(i);
                else
                    rejected.Add(i);
            }

            if (param.IsRound && rejected.Contains(0))
            {
                result.ErrorCode = -3;
                result.ErrorMessage = "Неверные координаты начальной точки";
                return result;
            }

            if (rejected.Count > 0)
            {
                result.ErrorCode = 1;
                result.ErrorMessage = "Точки без координат не включены в маршрут";
                result.RejectedPoints = rejected.ToArray();
            }

            result.SourceDistance = Length(points, order, param.IsRound);
            if (param.OptimizeIt)
            {
                List<int> best = Optimize(points, order, param.IsRound);
                result.OptimizedOrder = best.ToArray();
                result.OptimizedDistance = Length(points, best, param.IsRound);
            }
            return result;
        }

        public CommunicationState State
        {
            // Reports Opened from construction; a WCF ClientBase stays Created until its first
            // call opens it.
            get { return _closed ? CommunicationState.Closed : CommunicationState.Opened; }
        }

        public void Close()
        {
            _closed = true;
        }

        public void Abort()
        {
            _closed = true;
        }

        private bool _closed;

        private static bool IsValid(GeoPoint p)
        {
            return p != null && !double.IsNaN(p.Lat) && !double.IsNaN(p.Lon) && Math.Abs(p.Lat) <= 90 && Math.Abs(p.Lon) <= 180 && !(p.Lat == 0 && p.Lon == 0);
        }

        private static double Metres(GeoPoint a, GeoPoint b)
        {
            double la1 = a.Lat * Math.PI / 180, la2 = b.Lat * Math.PI / 180;
            double dLa = la2 - la1, dLo = (b.Lon - a.Lon) * Math.PI / 180;
            double h = Math.Sin(dLa / 2) * Math.Sin(dLa / 2) + Math.Cos(la1) * Math.Cos(la2) * Math.Sin(dLo / 2) * Math.Sin(dLo / 2);
            return 6371000.0 * 2 * Math.Atan2(Math.Sqrt(h), Math.Sqrt(1 - h));
        }

        private static double Length(GeoPoint[] points, List<int> order, bool round)
        {
            double sum = 0;
            for (int i = 1; i < order.Count; i++)
                sum += Metres(points[order[i - 1]], points[order[i]]);
            if (round && order.Count > 1)
                sum += Metres(points[order[order.Count - 1]], points[order[0]]);
            return sum;
        }

        /// <summary>Keeps the first point, visits the nearest unvisited point next, then reverses segments while that shortens the route.</summary>
        private static List<int> Optimize(GeoPoint[] points, List<int> order, bool round)
        {
            if (order.Count < 3)
                return new List<int>(order);

            var rest = new List<int>(order.Skip(1));
            var route = new List<int> { order[0] };
            while (rest.Count > 0)
            {
                int last = route[route.Count - 1];
                int next = rest.OrderBy(i => Metres(points[last], points[i])).First();
                route.Add(next);
                rest.Remove(next);
            }

            double best = Length(points, route, round);
            bool improved = true;
            while (improved)
            {
                improved = false;
                for (int i = 1; i < route.Count - 1; i++)
                {
                    for (int j = i + 1; j < route.Count; j++)
                    {
                        var candidate = new List<int>(route);
                        candidate.Reverse(i, j - i + 1);
                        double length = Length(points, candidate, round);
                        if (length < best - 1e-6)
                        {
                            route = candidate;
                            best = length;
                            improved = true;
                        }
                    }
                }
            }
            return route;
        }
    }

    public class RouterServiceChannelFactory
    {
        public RouterServiceChannelFactory(ServiceEndpoint endpoint)
        {
            Endpoint = endpoint;
        }

        public ServiceEndpoint Endpoint { get; private set; }
    }
}
