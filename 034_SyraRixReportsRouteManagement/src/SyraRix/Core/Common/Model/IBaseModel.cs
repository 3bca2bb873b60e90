namespace SyraRix.Core.Common.Model
{
    /// <summary>
    /// A model that can take its values from another model of a compatible type.
    /// </summary>
    public interface IBaseModel
    {
        /// <summary>
        /// Copies the values of model; false when model is of another type.
        /// </summary>
        bool Assign(IBaseModel model);
    }
}
