/*
 * Base id-and-name model with copy, clone and equality support. Assign copies both fields from any
 * SimpleModel, and Clone builds a new SimpleModel and fills it through Assign. Equals compares id
 * and name while the hash uses only the id.
 */
using System;

namespace SyraRix.Core.Common.Model
{
    /// <summary>
    /// A model with an id and a name.
    /// </summary>
    [Serializable]
    public class SimpleModel : IBaseModel
    {
        private int _id;
        /// <summary>
        /// Starts empty rather than null; only the two-argument constructor or SetName can store
        /// null.
        /// </summary>
        private string _name = string.Empty;

        public SimpleModel()
        {
        }

        public SimpleModel(int id)
        {
            _id = id;
        }

        public SimpleModel(int id, string name)
        {
            _id = id;
            _name = name;
        }

        public int GetId()
        {
            return _id;
        }

        public void SetId(int id)
        {
            _id = id;
        }

        public string GetName()
        {
            return _name;
        }

        public void SetName(string name)
        {
            _name = name;
        }

        public virtual bool Assign(IBaseModel model)
        {
            SimpleModel src = model as SimpleModel;
            // A null or non-SimpleModel source returns false and leaves both fields as they were.
            if (src == null)
            {
                return false;
            }

            _id = src.GetId();
            _name = src.GetName();
            return true;
        }

        public virtual IBaseModel Clone()
        {
            // Always creates a SimpleModel, so a subclass that does not override Clone gets a
            // base-type copy carrying only id and name.
            SimpleModel clone = new SimpleModel();
            clone.Assign(this);
            return clone;
        }

        /// <summary>
        /// Equal when id and name are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            SimpleModel m = obj as SimpleModel;
            return m != null && _id == m.GetId() && string.Equals(_name, m.GetName());
        }

        public override int GetHashCode()
        {
            // Two models with id 3 and different names hash alike but are not equal.
            return _id.GetHashCode();
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
