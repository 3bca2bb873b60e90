using System;

namespace SyraRix.Reports.M3KaTrade.DataProvider
{
    /// <summary>
    /// An entity with an id and a name that tracks whether it changed since it was last applied.
    /// A negative id marks an entity not yet saved.
    /// </summary>
    public abstract class BaseEntity
    {
        private int _id;
        private string _name;
        private bool _modified;

        protected BaseEntity(int id, string name)
        {
            _id = id;
            _name = name;
        }

        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value) return;
                _id = value;
                MakeModified();
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (String.Equals(_name, value)) return;
                _name = value;
                MakeModified();
            }
        }

        public bool IsNew()
        {
            return _id < 0;
        }

        public bool IsModified()
        {
            return _modified;
        }

        protected void MakeModified()
        {
            _modified = true;
        }

        /// <summary>
        /// Accepts the changes: the entity counts as unchanged again.
        /// </summary>
        public virtual bool Apply()
        {
            _modified = false;
            return true;
        }

        public abstract BaseEntity Clone();

        public virtual bool Assign(BaseEntity entity)
        {
            Name = entity.Name;
            return true;
        }

        public override bool Equals(object obj)
        {
            BaseEntity entity = obj as BaseEntity;
            return entity != null && entity._id == _id && String.Equals(entity._name, _name);
        }

        public override int GetHashCode()
        {
            return _id;
        }
    }
}
