using DevExpress.XtraEditors.Controls;

namespace SyraRix.Reports.EquipmentInventoryTool.Utility
{
    /// <summary>
    /// Russian captions of the editors and message boxes, from the module's resources.
    /// </summary>
    class RussianEditorsLocalizer : Localizer
    {
        public override string GetLocalizedString(StringId id)
        {
            switch (id)
            {
                case StringId.Yes: return Resource.XtraMessageBoxYesButtonText;
                case StringId.No: return Resource.XtraMessageBoxNoButtonText;
                case StringId.Cancel: return Resource.XtraMessageBoxCancelButtonText;
                case StringId.DateEditToday: return Resource.DateEditToday;
                case StringId.DateEditClear: return Resource.DateEditClear;
            }
            return base.GetLocalizedString(id);
        }
    }
}
