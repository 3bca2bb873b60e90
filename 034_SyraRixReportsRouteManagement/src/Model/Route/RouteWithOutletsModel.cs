namespace SyraRix.Reports.RouteManagement.Model.Route
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using SyraRix.Reports.RouteManagement.Model.Outlet;
    using SyraRix.Reports.RouteManagement.View;

    #endregion

    /// <summary>
    /// A route with its outlets in visiting order, its start point (the merchandiser's home) and
    /// its distances in kilometres.
    /// </summary>
    [Serializable]
    public class RouteWithOutletsModel : RouteModel, IComparable
    {
        #region Constants and Fields

        private readonly List<OutletInRoute> _outlets = new List<OutletInRoute>();

        private GMapMarkerImage _startMarker;

        private decimal _distance;

        private decimal _optDistance;

        private decimal _preDistance;

        private decimal _preOptDistance;

        #endregion

        #region Constructors and Destructors

        public RouteWithOutletsModel(long routeId)
            : base(routeId)
        {
        }

        #endregion

        #region Public Properties

        public List<OutletInRoute> Outlets
        {
            get { return _outlets; }
        }

        public int CountTt
        {
            get { return _outlets.Count; }
        }

        public GMapMarkerImage StartMarker
        {
            get { return _startMarker; }
            set { _startMarker = value; }
        }

        public bool IsStartMarker
        {
            get { return _startMarker != null; }
        }

        /// <summary>
        /// Length of the route in its current order, km.
        /// </summary>
        public decimal Distance
        {
            get { return _distance; }
            set { _distance = value; }
        }

        /// <summary>
        /// Length of the optimized route, km.
        /// </summary>
        public decimal OptDistance
        {
            get { return _optDistance; }
            set { _optDistance = value; }
        }

        /// <summary>
        /// The order was optimized by the routing service in this session.
        /// </summary>
        public bool IsOptimized { get; set; }

        /// <summary>
        /// Stored length in metres, loaded with the route.
        /// </summary>
        public decimal PreDistance
        {
            get { return _preDistance; }
        }

        public decimal PreOptDistance
        {
            get { return _preOptDistance; }
        }

        public bool HasPreDistance { get; set; }

        public bool HasPreOptDistance { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Takes a stored length (metres) from a data value; DBNull means none is stored.
        /// </summary>
        public void SetPreDistance(object value)
        {
            HasPreDistance = value != null && value != DBNull.Value;
            _preDistance = HasPreDistance ? Convert.ToDecimal(value, CultureInfo.InvariantCulture) : 0;
        }

        public void SetPreOptDistance(object value)
        {
            HasPreOptDistance = value != null && value != DBNull.Value;
            _preOptDistance = HasPreOptDistance ? Convert.ToDecimal(value, CultureInfo.InvariantCulture) : 0;
        }

        public bool OutletExists(OutletModel outlet)
        {
            return _outlets.Any(o => o.Outlet.Id == outlet.Id);
        }

        /// <summary>
        /// Appends the outlet as the last point; false when the outlet is already in the route.
        /// </summary>
        public bool AddOutlet(OutletInRoute outletInRoute)
        {
            return InsertOutlet(-1, outletInRoute);
        }

        /// <summary>
        /// Puts the outlet at index (at the end when index is negative or past the end); false when
        /// the outlet is already in the route.
        /// </summary>
        public bool InsertOutlet(int index, OutletInRoute outletInRoute)
        {
            if (OutletExists(outletInRoute.Outlet))
            {
                return false;
            }

            outletInRoute.SetParentModel(this);
            if (index < 0 || index >= _outlets.Count)
            {
                _outlets.Add(outletInRoute);
            }
            else
            {
                _outlets.Insert(index, outletInRoute);
            }

            IsOptimized = false;
            RenumberOutlets();
            this.MakeModified();
            return true;
        }

        /// <summary>
        /// Takes the outlet out of the route and out of the merchandiser's routes recorded on the
        /// outlet; false when it was not in the route.
        /// </summary>
        public bool RemoveOutlet(OutletInRoute outletInRoute)
        {
            if (!_outlets.Remove(outletInRoute))
            {
                return false;
            }

            outletInRoute.Outlet.RemoveMerchRoute(GetMerchId(), RouteId);
            IsOptimized = false;
            RenumberOutlets();
            this.MakeModified();
            return true;
        }

        /// <summary>
        /// Numbers the outlets 1, 2, ... in list order.
        /// </summary>
        public void RenumberOutlets()
        {
            for (int i = 0; i < _outlets.Count; i++)
            {
                _outlets[i].SetOlNumber(i + 1);
            }
        }

        /// <summary>
        /// Routes sort by name, ignoring case, in Russian alphabet order.
        /// </summary>
        public int CompareTo(object obj)
        {
            var route = obj as RouteWithOutletsModel;
            if (route == null)
            {
                return 1;
            }

            return string.Compare(RouteName, route.RouteName, true, new CultureInfo("ru-RU"));
        }

        #endregion
    }
}
