using DevExpress.XtraEditors.Controls;

namespace SyraRix.HostApplication.Core
{
    /// <summary>
    /// Russian captions of the DevExpress editors.
    /// </summary>
    class RussianEditorsLocalizer : Localizer
    {
        public override string GetLocalizedString(StringId id)
        {
            switch (id)
            {
                case StringId.CaptionError: return "Ошибка";
                case StringId.DateEditToday: return "Сегодня";
                case StringId.DateEditClear: return "Очистить";
            }
            return base.GetLocalizedString(id);
        }
    }
}
