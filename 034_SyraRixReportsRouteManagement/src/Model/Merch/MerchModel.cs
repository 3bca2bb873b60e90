/*
 * Extends SimpleModel's id and name with a supervisor id and optional coordinates; the properties
 * simply wrap the Get/Set methods. Assign copies these five values from any IMerchModel, and Clone
 * builds a new instance through Assign. Equals compares all five values, while the hash code comes
 * from the base class alone.
 */
using System;
using SyraRix.Core.Common.Model;

namespace SyraRix.Reports.RouteManagement.Model.Merch
{
    [Serializable]
    public class MerchModel : SimpleModel, IMerchModel
    {
        public MerchModel()
        {
        }

        public MerchModel(int id)
            : base(id)
        {
        }

        public MerchModel(int id, string name)
            : base(id, name)
        {
        }

        private int _supervisorId;
        /// <summary>
        /// Null means no known coordinate; both start unset.
        /// </summary>
        private double? _lat = null;
        private double? _lon = null;

        public int SupervisorId
        {
            get { return _supervisorId; }
            set { _supervisorId = value; }
        }

        public int Id
        {
            get { return GetId(); }
            set { SetId(value); }
        }

        public string Name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        public double? Lat
        {
            get { return GetLatitude(); }
            set { SetLatitude(value); }
        }

        public double? Lon
        {
            get { return GetLongitude(); }
            set { SetLongitude(value); }
        }

        public int GetSupervisorId()
        {
            return _supervisorId;
        }

        public void SetSupervisorId(int svId)
        {
            _supervisorId = svId;
        }

        public double? GetLatitude()
        {
            return _lat;
        }

        public void SetLatitude(double? lat)
        {
            _lat = lat;
        }

        public double? GetLongitude()
        {
            return _lon;
        }

        public void SetLongitude(double? lon)
        {
            _lon = lon;
        }

        /// <summary>
        /// Returns false and leaves this object unchanged when the source is not an IMerchModel;
        /// otherwise copies id, name, supervisor and both coordinates.
        /// </summary>
        public override bool Assign(IBaseModel model)
        {
            IMerchModel src = model as IMerchModel;
            if (src == null)
            {
                return false;
            }

            SetId(src.GetId());
            SetName(src.GetName());
            SetSupervisorId(src.GetSupervisorId());
            SetLatitude(src.GetLatitude());
            SetLongitude(src.GetLongitude());

            return true;
        }

        public override bool Equals(object obj)
        {
            MerchModel m = obj as MerchModel;
            if (m == null)
            {
                return false;
            }

            // Nullable Equals treats two nulls as equal, so merchandisers without coordinates can
            // still match; obj must be a MerchModel, not merely an IMerchModel.
            return base.Equals(obj) &&
                   _supervisorId.Equals(m.GetSupervisorId()) &&
                   _lat.Equals(m.GetLatitude()) &&
                   _lon.Equals(m.GetLongitude());
        }

        public override IBaseModel Clone()
        {
            MerchModel clone = new MerchModel(GetId());
            // Assign copies every field, including the id already passed to the constructor.
            clone.Assign(this);
            return clone;
        }

        public override int GetHashCode()
        {
            // Only the base hash is used, so instances that differ only in supervisor or
            // coordinates get the same hash code.
            return base.GetHashCode();
        }
    }
}
