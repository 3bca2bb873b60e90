/*
 * Lists the channel values; All, the first member, equals zero.
 */
namespace Ixvonex.Reports.BaseReportControl.CommonControls.Addresses.DataAccess
{
    public enum ChannelType
    {
        All,

        OnTrade,

        OffTrade,

        KaTrade
    }
}
