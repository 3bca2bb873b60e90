namespace SyraRix.Reports.RouteManagement.Model.Merch
{
    #region

    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using Core.Common.Model;

    using SyraRix.Reports.RouteManagement.Model.Route;

    #endregion

    /// <summary>
    /// The merch routes model.
    /// </summary>
    public class MerchRoutesModel : MerchModel, IMerchRoutesModel
    {
        #region Constants and Fields

        /// <summary>
        /// The delimiter routes list.
        /// </summary>
        private const string DELIMITER_ROUTES_LIST = ", ";

        /// <summary>
        /// The _routes.
        /// </summary>
        private readonly List<RouteModel> _routes = new List<RouteModel>();

        /// <summary>
        /// The _merch routes info.
        /// </summary>
        private string _merchRoutesInfo = string.Empty;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a list of object <see cref="RouteModel"/>
        /// </summary>
        public List<RouteModel> Routes
        {
            get { return _routes; }
        }

        /// <summary>
        /// Gets a string that contains a list of routes
        /// </summary>
        public string MerchRoutesInfo
        {
            get
            {
                // The suffix is rebuilt by AddRoute, RemoveRoute and Assign, so routes placed in
                // the list through the Routes getter do not appear here until one of those runs.
                return this.Name + ": " + _merchRoutesInfo;
            }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MerchRoutesModel"/> class.
        /// </summary>
        public MerchRoutesModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MerchRoutesModel"/> class.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        public MerchRoutesModel(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MerchRoutesModel"/> class.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        public MerchRoutesModel(int id, string name)
            : base(id, name)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MerchRoutesModel"/> class.
        /// </summary>
        /// <param name="merch">
        /// The merch.
        /// </param>
        /// <param name="route">
        /// The route.
        /// </param>
        public MerchRoutesModel(MerchModel merch, RouteModel route)
        {
            this.SetId(merch.Id);
            this.SetName(merch.Name);
            this.SetSupervisorId(merch.SupervisorId);
            this.SetLatitude(merch.Lat);
            this.SetLongitude(merch.Lon);
            this.AddRoute(route);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The assign.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <returns>
        /// The assign.
        /// </returns>
        public override bool Assign(IBaseModel model)
        {
            var routeModel = model as IMerchRoutesModel;

            if (routeModel == null)
            {
                return false;
            }

            this.SetId(routeModel.GetId());
            this.SetName(routeModel.GetName());
            this.SetSupervisorId(routeModel.GetSupervisorId());
            this.SetLatitude(routeModel.GetLatitude());
            this.SetLongitude(routeModel.GetLongitude());
            // Assign copies route references, not the routes, so the source and this model share
            // the same RouteModel objects afterwards.
            this._routes.Clear();
            // _merchRoutesInfo is rebuilt once the routes are copied, so Assign and Clone keep
            // MerchRoutesInfo in step with the route list.
            for (var i = 0; i < routeModel.Routes.Count; ++i)
            {
                this._routes.Add(routeModel.Routes[i]);
            }

            this.UpdateRouteInfo();

            return true;
        }

        /// <summary>
        /// The clone.
        /// </summary>
        /// <returns>
        /// The clone.
        /// </returns>
        public override IBaseModel Clone()
        {
            // The id passed here is overwritten by Assign straight away; Assign does the copying.
            var model = new MerchRoutesModel(this.GetId());
            model.Assign(this);
            return model;
        }

        /// <summary>
        /// The equals.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <returns>
        /// The equals.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An object of another type becomes null here and falls to the typed Equals, which
            // returns false.
            return Equals(obj as MerchRoutesModel);
        }

        /// <summary>
        /// The add route.
        /// </summary>
        /// <param name="route">
        /// The route.
        /// </param>
        public void AddRoute(RouteModel route)
        {
            // Contains uses RouteModel equality, so a route equal to one already held is skipped
            // and the info string stays as it was.
            if (_routes.Contains(route))
            {
                return;
            }

            _routes.Add(route);

            this.UpdateRouteInfo();
        }

        /// <summary>
        /// The remove route.
        /// </summary>
        /// <param name="route">
        /// The route.
        /// </param>
        public void RemoveRoute(RouteModel route)
        {
            if (!_routes.Contains(route))
            {
                return;
            }

            _routes.Remove(route);

            this.UpdateRouteInfo();
        }

        /// <summary>
        /// The remove route.
        /// </summary>
        /// <param name="routeId">
        /// The route id.
        /// </param>
        public void RemoveRoute(long routeId)
        {
            // The break is required: removing from _routes inside foreach would make the next
            // MoveNext throw. Only the first route with a matching RouteId is removed.
            foreach (var route in _routes)
            {
                if (route.RouteId == routeId)
                {
                    _routes.Remove(route);

                    this.UpdateRouteInfo();
                    break;
                }
            }
        }

        /// <summary>
        /// The update route info.
        /// </summary>
        private void UpdateRouteInfo()
        {
            var strBldr = new StringBuilder(10);

            for (int i = 0; i < _routes.Count; ++i)
            {
                // Each name is followed by ", ", so routes "A" and "B" give "A, B, " before
                // trimming.
                strBldr.AppendFormat("{0}{1}", _routes[i].RouteName, DELIMITER_ROUTES_LIST);
            }

            // TrimEnd strips any trailing commas and spaces, not just the last delimiter, so a
            // route name that ends in a comma or space loses those characters too. No routes gives
            // an empty string.
            _merchRoutesInfo = strBldr.ToString().TrimEnd(DELIMITER_ROUTES_LIST.ToCharArray());
        }

        #endregion
        #region IEquatable
        public bool Equals(MerchRoutesModel other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Equals on the two lists compares references, so two models with equal but separate
            // route lists are unequal; a clone shares the same list objects only through its
            // items, not the list, so it never equals its source here.
            return base.Equals(other) && Equals(other._routes, _routes) && Equals(other._merchRoutesInfo, _merchRoutesInfo);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = base.GetHashCode();
                // The hash comes from the list's identity, not its contents, to match the
                // reference comparison in Equals. 397 is an odd multiplier used to spread the
                // combined bits.
                result = (result * 397) ^ (_routes != null ? _routes.GetHashCode() : 0);
                result = (result * 397) ^ (_merchRoutesInfo != null ? _merchRoutesInfo.GetHashCode() : 0);
                return result;
            }
        }
        #endregion
    }
}
