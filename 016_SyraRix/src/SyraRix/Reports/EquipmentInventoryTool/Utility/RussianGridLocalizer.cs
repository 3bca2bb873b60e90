using DevExpress.XtraGrid.Localization;

namespace SyraRix.Reports.EquipmentInventoryTool.Utility
{
    /// <summary>
    /// Russian captions of the grids, from the module's resources.
    /// </summary>
    class RussianGridLocalizer : GridLocalizer
    {
        public override string GetLocalizedString(GridStringId id)
        {
            string text = Resource.ResourceManager.GetString(id.ToString(), Resource.Culture);
            return text ?? base.GetLocalizedString(id);
        }
    }
}
