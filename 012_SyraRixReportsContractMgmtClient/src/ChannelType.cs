/*
 * Enumerates sales channel kinds, with All as the zero default.
 */
namespace SyraRix.Reports.ContractMgmtClients
{
    public enum ChannelType
    {
        All = 0,
        OnTrade = 1,
        OffTrade = 2,
        KaTrade = 3,
    }
}
