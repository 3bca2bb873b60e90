/*
 * Defines the customer, supervisor and supervisor-with-merchandisers models for route management.
 * CustomerSimpleModel and SupervisorModel build on SimpleModel and expose its id and name as
 * properties; SupervisorModel also carries a customer id and a Country. M2Model owns a list of
 * M1Model children. AddM1 attaches each child to the M2Model as its parent and marks the M2Model
 * modified.
 */
namespace SyraRix.Reports.RouteManagement.Model.Supervisor
{
    using System;
    using System.Collections.Generic;

    using SyraRix.Core.Common.Model;
    using SyraRix.Reports.RouteManagement.Model.Merch;

    /// <summary>
    /// Country of a supervisor (country_id); it chooses the routing service.
    /// </summary>
    public enum Country
    {
        /// <summary>
        /// The numbers are tied to the stored country_id values, so renumbering them would change
        /// which country a stored id maps to.
        /// </summary>
        Russia = 1,
        Ukraine = 2
    }

    /// <summary>
    /// Customer (ТС).
    /// </summary>
    [Serializable]
    public class CustomerSimpleModel : SimpleModel
    {
        public CustomerSimpleModel(int id)
            : base(id)
        {
        }

        public int Id
        {
            get { return GetId(); }
        }

        public string Name
        {
            get { return GetName(); }
        }
    }

    /// <summary>
    /// Supervisor (М2) of a customer.
    /// </summary>
    [Serializable]
    public class SupervisorModel : SimpleModel
    {
        private int _custId;
        /// <summary>
        /// Defaults to 0, which matches neither Country member, until SetCountry is called.
        /// </summary>
        private Country _country;

        public SupervisorModel(int id)
            : base(id)
        {
        }

        public int Id
        {
            get { return GetId(); }
        }

        public string Name
        {
            get { return GetName(); }
        }

        public int CustId
        {
            get { return _custId; }
        }

        public void SetCustId(int custId)
        {
            // SimpleModel has no change tracking, so neither this setter nor SetCountry reports a
            // change anywhere.
            _custId = custId;
        }

        public Country GetCountry()
        {
            return _country;
        }

        public void SetCountry(Country country)
        {
            _country = country;
        }
    }

    /// <summary>
    /// A supervisor with his merchandisers (M1) and their routes, as loaded for the screen.
    /// </summary>
    [Serializable]
    public class M2Model : UpdatableParentModel
    {
        private readonly int _id;
        private string _name = string.Empty;
        private int _custId;
        /// <summary>
        /// The field is readonly, but the list itself is handed out by M1List. Items added there
        /// directly skip the parent link and the MakeModified call that AddM1 performs.
        /// </summary>
        private readonly List<M1Model> _m1List = new List<M1Model>();

        public M2Model(int id)
        {
            _id = id;
        }

        public int Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public int CustId
        {
            get { return _custId; }
        }

        public List<M1Model> M1List
        {
            get { return _m1List; }
        }

        /// <summary>
        /// Routes of all merchandisers were loaded.
        /// </summary>
        public bool IsLoaded { get; set; }

        public void SetName(string name)
        {
            // Unlike AddM1, SetName and SetCustId do not call MakeModified.
            _name = name;
        }

        public void SetCustId(int custId)
        {
            _custId = custId;
        }

        public void AddM1(M1Model m1)
        {
            // The child's parent is set to this supervisor before it is added. Adding the same
            // M1Model twice puts it in the list twice.
            m1.SetParentModel(this);
            _m1List.Add(m1);
            this.MakeModified();
        }
    }
}
