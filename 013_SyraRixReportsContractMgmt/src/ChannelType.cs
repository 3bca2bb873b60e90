namespace SyraRix.Reports.ContractMgmt
{
    /// <summary>
    /// Trade channels; the values are the channel IDs of the data base.
    /// </summary>
    public enum ChannelType
    {
        All = 0,
        OnTrade = 1,
        OffTrade = 2,
        KaTrade = 3
    }
}
