/*
 * Declares the callback signature that receives a newly chosen level item.
 */
namespace SyraRix.Reports.MarketProgramms.UserControls
{
    using Ixvonex.Reports.BaseReportControl.CommonControls.Addresses;

    public delegate void LevelChanged(ComboBoxItem newLevel);

}
