// Stand-in for the route service's data contracts (SyraRix.Reports.RouteManagement.WcfRouterService): request points and the route answer.
namespace SyraRix.Reports.RouteManagement.WcfRouterService
{
    public class GeoPoint
    {
        public double Lat { get; set; }

        public double Lon { get; set; }
    }

    public class RouteParams
    {
        public GeoPoint[] Points { get; set; }

        public bool IsRound { get; set; }

        public bool OptimizeIt { get; set; }

        public bool IsRu { get; set; }
    }

    public class RouteResult
    {
        public int ErrorCode { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>Metres along the points in the order sent.</summary>
        public double SourceDistance { get; set; }

        /// <summary>Metres along OptimizedOrder.</summary>
        public double OptimizedDistance { get; set; }

        /// <summary>Indices into the points sent, in visiting order (the start point first on a round route).</summary>
        public int[] OptimizedOrder { get; set; }

        /// <summary>Indices of the points sent that have no usable coordinates.</summary>
        public int[] RejectedPoints { get; set; }
    }
}
