/*
 * Replaces DevExpress editor strings with resource entries keyed by each StringId's name, falling
 * back to the default text when no entry exists.
 */
using DevExpress.XtraEditors.Controls;

namespace Ixvonex.Reports.BaseReportControl.Helpers
{
    public class ControlsLocalizer : Localizer
    {
        public override string GetLocalizedString(StringId id)
        {
            return DxLocalizedResources.ResourceManager.GetString(id.ToString()) ?? base.GetLocalizedString(id);
        }
    }
}
