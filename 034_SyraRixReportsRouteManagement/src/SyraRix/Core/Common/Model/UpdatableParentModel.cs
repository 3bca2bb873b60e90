using System;

namespace SyraRix.Core.Common.Model
{
    /// <summary>
    /// A model that knows whether it was changed since the last Apply; a change is passed on to
    /// the parent model, so the owner of a changed item counts as changed too.
    /// </summary>
    public interface IUpdatableParentModel
    {
        bool IsModified();

        void MakeModified();

        void Apply();
    }

    [Serializable]
    public abstract class UpdatableParentModel : IBaseModel, IUpdatableParentModel
    {
        private bool _isModified;
        private IUpdatableParentModel _parentModel;

        public IUpdatableParentModel GetParentModel()
        {
            return _parentModel;
        }

        public void SetParentModel(IUpdatableParentModel parentModel)
        {
            _parentModel = parentModel;
        }

        public bool IsModified()
        {
            return _isModified;
        }

        public void MakeModified()
        {
            _isModified = true;
            if (_parentModel != null)
            {
                _parentModel.MakeModified();
            }
        }

        /// <summary>
        /// Accepts the current values: the model counts as unchanged again.
        /// </summary>
        public virtual void Apply()
        {
            _isModified = false;
        }

        public virtual bool Assign(IBaseModel model)
        {
            return false;
        }
    }
}
