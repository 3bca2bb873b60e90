namespace SyraRix.Reports.RouteManagement.Model.Outlet
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using GMap.NET;
    using GMap.NET.WindowsForms;
    using GMap.NET.WindowsForms.Markers;

    using SyraRix.Core.Common.Model;
    using SyraRix.Reports.RouteManagement.Model.Merch;
    using SyraRix.Reports.RouteManagement.Model.Route;

    #endregion

    /// <summary>
    /// An outlet (ТТ): names, addresses, coordinates and map marker, the merchandisers' routes it
    /// lies on and, once asked for, its figures.
    /// </summary>
    [Serializable]
    public class OutletModel : UpdatableParentModel
    {
        #region Constants and Fields

        private readonly long _id;

        private string _name = string.Empty;

        private string _traidingName = string.Empty;

        private string _address = string.Empty;

        private string _deliveryAddress = string.Empty;

        private double? _lat;

        private double? _lon;

        private bool _allowHtmlText;

        private string _colorStr;

        private GMapMarker _marker;

        private int _recVisits;

        private MerchModel _ownerMerch;

        private OutletFullModel _fullInfoOutlet;

        /// <summary>
        /// One entry per merchandiser with the routes of his that hold this outlet.
        /// </summary>
        private readonly List<MerchRoutesModel> _merchRoutes = new List<MerchRoutesModel>();

        #endregion

        #region Constructors and Destructors

        public OutletModel(long id)
        {
            _id = id;
        }

        #endregion

        #region Public Properties

        public long Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string TraidingName
        {
            get { return _traidingName; }
        }

        public string Address
        {
            get { return _address; }
        }

        public string DeliveryAddress
        {
            get { return _deliveryAddress; }
        }

        public double? Lat
        {
            get { return _lat; }
        }

        public double? Lon
        {
            get { return _lon; }
        }

        public bool AllowHtmlText
        {
            get { return _allowHtmlText; }
            set { _allowHtmlText = value; }
        }

        public string ColorForText
        {
            get { return _colorStr; }
            set { _colorStr = value; }
        }

        public GMapMarker Marker
        {
            get { return _marker; }
        }

        public bool IsMarker
        {
            get { return _marker != null; }
        }

        /// <summary>
        /// Visits a week recommended by the routes: the number of real routes (id above 0) that
        /// hold the outlet, counted by UpdateRecVisits.
        /// </summary>
        public int RecVisits
        {
            get { return _recVisits; }
        }

        public List<MerchRoutesModel> MerchRoutes
        {
            get { return _merchRoutes; }
        }

        /// <summary>
        /// The merchandiser the outlet belongs to when it is on none of his routes.
        /// </summary>
        public MerchModel OwnerMerch
        {
            get { return _ownerMerch; }
            set { _ownerMerch = value; }
        }

        /// <summary>
        /// The outlet's figures; they take the outlet's text options when set.
        /// </summary>
        public OutletFullModel FullInfoOutlet
        {
            get
            {
                return _fullInfoOutlet;
            }

            set
            {
                _fullInfoOutlet = value;
                if (_fullInfoOutlet != null)
                {
                    _fullInfoOutlet.AllowHtmlText = _allowHtmlText;
                    _fullInfoOutlet.ColorForText = _colorStr;
                }
            }
        }

        /// <summary>
        /// One line for lists: name and address.
        /// </summary>
        public string OutletInfo
        {
            get { return _name + ", " + _address; }
        }

        #endregion

        #region Public Methods

        public long GetId()
        {
            return _id;
        }

        public void SetName(string name)
        {
            _name = name;
        }

        public void SetTraidingName(string traidingName)
        {
            _traidingName = traidingName;
        }

        public void SetAddress(string address)
        {
            _address = address;
        }

        public void SetDeliveryAddress(string deliveryAddress)
        {
            _deliveryAddress = deliveryAddress;
        }

        public void SetLat(double? lat)
        {
            _lat = lat;
        }

        public void SetLon(double? lon)
        {
            _lon = lon;
        }

        /// <summary>
        /// Makes the map marker when both coordinates are known; the marker's tag is the outlet.
        /// </summary>
        public void CreateMarker()
        {
            if (!_lat.HasValue || !_lon.HasValue)
            {
                _marker = null;
                return;
            }

            _marker = new GMarkerGoogle(new PointLatLng(_lat.Value, _lon.Value), GMarkerGoogleType.red);
            _marker.Tag = this;
            _marker.ToolTipMode = MarkerTooltipMode.OnMouseOver;
            _marker.ToolTipText = _name + "\n" + _address;
        }

        /// <summary>
        /// Records that the outlet is on route of merch.
        /// </summary>
        public void AddMerchRoute(MerchModel merch, RouteModel route)
        {
            MerchRoutesModel merchRoutes = _merchRoutes.FirstOrDefault(m => m.Id == merch.Id);
            if (merchRoutes == null)
            {
                _merchRoutes.Add(new MerchRoutesModel(merch, route));
            }
            else
            {
                merchRoutes.AddRoute(route);
            }

            UpdateRecVisits();
        }

        /// <summary>
        /// Forgets that the outlet is on the route of the merchandiser.
        /// </summary>
        public void RemoveMerchRoute(int merchId, long routeId)
        {
            MerchRoutesModel merchRoutes = _merchRoutes.FirstOrDefault(m => m.Id == merchId);
            if (merchRoutes == null)
            {
                return;
            }

            merchRoutes.RemoveRoute(routeId);
            if (merchRoutes.Routes.Count == 0)
            {
                _merchRoutes.Remove(merchRoutes);
            }

            UpdateRecVisits();
        }

        /// <summary>
        /// True when a real route (id above 0) of merch holds the outlet.
        /// </summary>
        public bool IsOnRoutes(MerchModel merch)
        {
            return _merchRoutes.Any(m => m.Id == merch.Id && m.Routes.Any(r => r.RouteId > 0));
        }

        public void UpdateRecVisits()
        {
            _recVisits = _merchRoutes.Sum(m => m.Routes.Count(r => r.RouteId > 0));
        }

        public override bool Equals(object obj)
        {
            var outlet = obj as OutletModel;
            return outlet != null && outlet.Id == _id;
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        public override string ToString()
        {
            return _id.ToString(CultureInfo.InvariantCulture) + " " + OutletInfo;
        }

        #endregion
    }
}
