/*
 * Holds one route's id, name and merchandiser id. Name and merchandiser change only through
 * setters, which call MakeModified only when the value really differs. Assign copies another route
 * in through those same setters, so copying equal values reports no change. Equals compares id and
 * merchandiser, and GetHashCode hashes on the id alone.
 */
namespace SyraRix.Reports.RouteManagement.Model.Route
{
    #region

    using System;

    using SyraRix.Core.Common.Model;

    #endregion

    /// <summary>
    /// A route of a merchandiser: id, name and owner.
    /// </summary>
    [Serializable]
    public class RouteModel : UpdatableParentModel
    {
        #region Constants and Fields

        /// <summary>
        /// Only the constructor and Assign set this; there is no setter, so outside code cannot
        /// change the id.
        /// </summary>
        private long _routeId;

        private string _routeName = string.Empty;

        private int _merchId;

        #endregion

        #region Constructors and Destructors

        public RouteModel(long routeId)
        {
            _routeId = routeId;
        }

        #endregion

        #region Public Properties

        public long RouteId
        {
            get { return _routeId; }
        }

        public string RouteName
        {
            get { return _routeName; }
        }

        public int MerchId
        {
            get { return _merchId; }
        }

        #endregion

        #region Public Methods

        public long GetRouteId()
        {
            return _routeId;
        }

        public string GetRouteName()
        {
            return _routeName;
        }

        public void SetRouteName(string routeName)
        {
            // string.Equals is null-safe and ordinal, so setting the same name, or null over null,
            // returns early and MakeModified is not called.
            if (string.Equals(_routeName, routeName))
            {
                return;
            }

            _routeName = routeName;
            this.MakeModified();
        }

        public int GetMerchId()
        {
            return _merchId;
        }

        public void SetMerchId(int merchId)
        {
            if (_merchId == merchId)
            {
                return;
            }

            _merchId = merchId;
            this.MakeModified();
        }

        /// <summary>
        /// Takes id, name and merchandiser of any route model.
        /// </summary>
        public override bool Assign(IBaseModel model)
        {
            var route = model as RouteModel;
            // A null argument or any other model type makes Assign return false and leaves this
            // route untouched.
            if (route == null)
            {
                return false;
            }

            // The id is copied directly and is never reported as a change; only the name and
            // merchandiser go through the change-checking setters.
            _routeId = route.GetRouteId();
            SetRouteName(route.GetRouteName());
            SetMerchId(route.GetMerchId());
            return true;
        }

        /// <summary>
        /// Routes are equal when id and merchandiser are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var route = obj as RouteModel;
            return route != null && route.GetRouteId() == _routeId && route.GetMerchId() == _merchId;
        }

        public override int GetHashCode()
        {
            // Equal routes always share a hash because the id is part of Equals. Route 5 of
            // merchandiser 7 and route 5 of merchandiser 8 hash alike but are not equal.
            return _routeId.GetHashCode();
        }

        public override string ToString()
        {
            return _routeName;
        }

        #endregion
    }
}
