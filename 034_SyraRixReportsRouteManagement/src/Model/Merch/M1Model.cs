/*
 * Holds a record keyed by an integer id, with a name, a supervisor id, optional latitude and
 * longitude, and a list of route models, and reports changes through MakeModified from its
 * UpdatableParentModel base. Each SetX method stores its value and marks the model modified only
 * when the value differs. The paired properties (Name, SupervisorId, Latitude and Lat, Longitude
 * and Lon) all go through those setters; the Id property setter writes its field directly. Assign
 * copies another IM1Model through the same setters, CreateMarker builds a map marker from the
 * stored coordinates, and CompareTo orders models by name.
 */
namespace SyraRix.Reports.RouteManagement.Model.Merch
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;

    using Core.Common.Model;

    using GMap.NET;
    using GMap.NET.WindowsForms;
    using GMap.NET.WindowsForms.Markers;

    using SyraRix.Reports.RouteManagement.Model.Route;
    using SyraRix.Reports.RouteManagement.View;

    #endregion

    /// <summary>
    /// The merch model.
    /// </summary>
    [Serializable]
    public class M1Model : UpdatableParentModel, IM1Model, IComparable
    {
        #region Constants and Fields

        /// <summary>
        /// The _id.
        /// </summary>
        private int _id;

        /// <summary>
        /// The _name.
        /// </summary>
        private string _name;

        /// <summary>
        /// The _sv id.
        /// </summary>
        private int _supervisorId;

        /// <summary>
        /// The _lat.
        /// </summary>
        private double? _lat;

        /// <summary>
        /// The _lon.
        /// </summary>
        private double? _lon;

        /// <summary>
        /// The _m 1 marker.
        /// </summary>
        private GMapMarkerImage _marker;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The name starts as an empty string, not null.
        /// </summary>
        public M1Model()
            : this(0, string.Empty)
        {
        }

        /// <summary>
        /// Chains to the (id, name) constructor with an empty name. Every constructor here writes
        /// fields directly, so a new object is not marked modified.
        /// </summary>
        public M1Model(int id)
            : this(id, string.Empty)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public int Id
        {
            get
            {
                return _id;
            }

            set
            {
                // Writes the field directly, so unlike SetId this setter never calls MakeModified.
                _id = value;
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                // Goes through SetName, so assigning an equal name leaves the model unmodified.
                this.SetName(value);
            }
        }

        /// <summary>
        /// Gets or sets the latitude.
        /// </summary>
        public double? Latitude
        {
            get
            {
                return this.GetLatitude();
            }

            set
            {
                // Latitude and Lat share one field and both go through SetLatitude, so a write
                // through either property is seen by the other.
                this.SetLatitude(value);
            }
        }

        /// <summary>
        /// Gets or sets the longitude.
        /// </summary>
        public double? Longitude
        {
            get
            {
                return this.GetLongitude();
            }

            set
            {
                this.SetLongitude(value);
            }
        }

        /// <summary>
        /// Created once and never replaced. The Routes getter and GetRouteList hand out this list
        /// itself, so items added through them skip the SetParentModel and MakeModified calls that
        /// AddRoute makes.
        /// </summary>
        private readonly List<RouteWithOutletsModel> _routes = new List<RouteWithOutletsModel>();

        public M1Model(int id, string name)
        {
            this._id = id;
            this._name = name;
            // Starts at zero, so a later SetSupervisorId(0) returns without marking the model
            // modified.
            this._supervisorId = 0;
        }

        public List<RouteWithOutletsModel> Routes
        {
            get { return _routes; }
        }

        public GMapMarkerImage Marker
        {
            get { return _marker; }
        }

        public bool IsMarker
        {
            // True only after CreateMarker has run with both coordinates present; nothing in this
            // class clears the marker again.
            get { return _marker != null; }
        }

        #region IModel members
        public int GetId()
        {
            return _id;
        }

        public void SetId(int id)
        {
            // Equal ids return early, so re-assigning the current value does not flag the model as
            // modified; SetName, SetSupervisorId and the coordinate setters follow the same
            // pattern.
            if (_id.Equals(id))
            {
                return;
            }

            _id = id;
            this.MakeModified();
        }

        public string GetName()
        {
            return _name;
        }

        public void SetName(string name)
        {
            // The static string.Equals is used so that a null current or new name does not throw.
            if (string.Equals(_name, name))
            {
                return;
            }

            _name = name;
            this.MakeModified();
        }
        #endregion
        #region Get/Set propertys
        /// <summary>
        /// Свойство: идендификатор супервайзера
        /// </summary>
        public int SupervisorId
        {
            get
            {
                return this.GetSupervisorId();
            }

            set
            {
                this.SetSupervisorId(value);
            }
        }

        /// <summary>
        /// Свойство: широта
        /// </summary>
        public double? Lat
        {
            get
            {
                return this.GetLatitude();
            }

            set
            {
                this.SetLatitude(value);
            }
        }

        /// <summary>
        /// Свойство: долгота
        /// </summary>
        public double? Lon
        {
            get
            {
                return this.GetLongitude();
            }

            set
            {
                this.SetLongitude(value);
            }
        }

        #endregion
        #region Supervizer members
        public int GetSupervisorId()
        {
            return _supervisorId;
        }

        public void SetSupervisorId(int svId)
        {
            if (_supervisorId.Equals(svId))
            {
                return;
            }

            _supervisorId = svId;
            this.MakeModified();
        }
        #endregion
        #region Coordinate members
        public double? GetLatitude()
        {
            return _lat;
        }

        public void SetLatitude(double? lat)
        {
            // Two nulls count as unchanged. Otherwise the next check returns only when the current
            // value exists and equals the new one. For example, current null and new 55.75
            // assigns, and current 55.75 and new null assigns null; both paths call MakeModified.
            if (!_lat.HasValue && !lat.HasValue)
            {
                return;
            }

            if (_lat.HasValue && _lat.Equals(lat))
            {
                return;
            }

            _lat = lat;
            this.MakeModified();
        }

        public double? GetLongitude()
        {
            return _lon;
        }

        public void SetLongitude(double? lon)
        {
            if (!_lon.HasValue && !lon.HasValue)
            {
                return;
            }

            if (_lon.HasValue && _lon.Equals(lon))
            {
                return;
            }

            _lon = lon;
            this.MakeModified();
        }
        #endregion
        #region Routes methods
        public List<RouteWithOutletsModel> GetRouteList()
        {
            return _routes;
        }

        public void AddRoute(RouteWithOutletsModel routeWithOutlets)
        {
            // The parent link is set before the route joins the list. Each call appends, so adding
            // a route that is already present leaves it in the list twice.
            routeWithOutlets.SetParentModel(this);
            _routes.Add(routeWithOutlets);

            this.MakeModified();
        }
        #endregion

        #endregion

        #region Public Methods

        public override bool Assign(IBaseModel model)
        {
            var m1Model = model as IM1Model;
            if (m1Model == null)
            {
                return false;
            }

            // Each field is copied through its setter, so each differing field calls MakeModified
            // and equal fields leave the model untouched.
            this.SetId(m1Model.GetId());
            this.SetName(m1Model.GetName());
            this.SetSupervisorId(m1Model.GetSupervisorId());
            this.SetLatitude(m1Model.GetLatitude());
            this.SetLongitude(m1Model.GetLongitude());
            // The route list is emptied and refilled in source order. Neither step calls
            // SetParentModel or MakeModified, so a change to the routes alone does not mark this
            // model modified.
            this._routes.Clear();
            for (var i = 0; i < m1Model.Routes.Count; ++i)
            {
                this._routes.Add(m1Model.Routes[i]);
            }

            return true;
        }

        /// <summary>
        /// The create direction marker.
        /// </summary>
        /// <param name="image">
        /// The image.
        /// </param>
        public void CreateMarker(Image image)
        {
            // Without both coordinates the method returns, and any marker built earlier is kept as
            // it is.
            if (!_lat.HasValue || !_lon.HasValue)
            {
                return;
            }

            var latitude = _lat.Value;
            var longitude = _lon.Value;

            _marker = new GMapMarkerImage(new PointLatLng(latitude, longitude), image);
            // The tag holds the integer id, and the tooltip takes the name as it is at this
            // moment; later SetName calls do not reach an existing marker.
            _marker.Tag = this.Id;
            _marker.ToolTipMode = MarkerTooltipMode.OnMouseOver;
            _marker.ToolTipText = Name;
        }

        /// <summary>
        /// The route exists.
        /// </summary>
        /// <param name="routeId">
        /// The route id.
        /// </param>
        /// <returns>
        /// The route exists.
        /// </returns>
        public bool RouteExists(long routeId)
        {
            // Linear scan that is true on the first route whose RouteId matches; an empty list
            // gives false.
            return _routes.Any(routeSequence => routeSequence.RouteId == routeId);
        }
        #endregion

        #region IComparable
        public int CompareTo(object obj)
        {
            var objM1Model = obj as M1Model;

            if (objM1Model == null)
            {
                // A null or non-M1Model argument returns 1, so this model sorts after such
                // objects.
                return 1;
            }

            // Case-insensitive comparison under ru-RU culture rules, with a new CultureInfo built
            // on each call. A null name compares lower than any non-null name, so a model with a
            // null name sorts first.
            return string.Compare(_name, objM1Model.Name, true, new CultureInfo("ru-RU"));
        }
        #endregion
    }
}
