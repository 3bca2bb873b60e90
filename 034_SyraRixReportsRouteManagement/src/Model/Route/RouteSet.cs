/*
 * Records a saved route set: its fixed id, the supervisor it belongs to, a date, a comment and a
 * loaded flag. Properties only read these values, and each Set method changes one and then calls
 * MakeModified.
 */
namespace SyraRix.Reports.RouteManagement.Model.Route
{
    #region

    using System;

    using SyraRix.Core.Common.Model;

    #endregion

    /// <summary>
    /// A saved set of a supervisor's routes.
    /// </summary>
    [Serializable]
    public class RouteSet : UpdatableParentModel
    {
        /// <summary>
        /// Readonly, so the id given to the constructor stays for the object's lifetime.
        /// </summary>
        private readonly int _routeSetId;
        private int _supervisorId;
        private string _supervisorName = string.Empty;
        /// <summary>
        /// Until SetRouteSetDate is called this holds DateTime.MinValue.
        /// </summary>
        private DateTime _routeSetDate;
        private string _comment = string.Empty;
        /// <summary>
        /// Starts false, so a new set counts as not loaded until SetIsLoad(true) is called.
        /// </summary>
        private bool _isLoad;

        public RouteSet(int routeSetId)
        {
            _routeSetId = routeSetId;
        }

        public int RouteSetId
        {
            get { return _routeSetId; }
        }

        public int SupervisorId
        {
            get { return _supervisorId; }
        }

        public string SupervisorName
        {
            get { return _supervisorName; }
        }

        public DateTime RouteSetDate
        {
            get { return _routeSetDate; }
        }

        public string Comment
        {
            get { return _comment; }
        }

        /// <summary>
        /// Whether the set was loaded into SW.
        /// </summary>
        public bool IsLoad
        {
            get { return _isLoad; }
        }

        public void SetSupervisorId(int supervisorId)
        {
            // There is no equality check here, unlike RouteModel's setters. Every call reports a
            // change through MakeModified, even with the current value, and the same holds for
            // every setter below.
            _supervisorId = supervisorId;
            this.MakeModified();
        }

        public void SetSupervisorName(string supervisorName)
        {
            _supervisorName = supervisorName;
            this.MakeModified();
        }

        public void SetRouteSetDate(DateTime routeSetDate)
        {
            _routeSetDate = routeSetDate;
            this.MakeModified();
        }

        public void SetComment(string comment)
        {
            _comment = comment;
            this.MakeModified();
        }

        public void SetIsLoad(bool isLoad)
        {
            _isLoad = isLoad;
            this.MakeModified();
        }
    }
}
