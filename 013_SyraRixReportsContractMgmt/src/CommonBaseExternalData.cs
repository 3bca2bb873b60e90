using System;
using System.Collections.ObjectModel;

namespace SyraRix.Reports.ContractMgmt
{
    /// <summary>
    /// What a details tab is opened with: the contract (0 for a new one), its client and channel,
    /// and the user's access, shared by all sub-tabs of the contract.
    /// </summary>
    public class CommonBaseExternalData
    {
        public int ContractId { get; set; }
        public int ClientId { get; set; }
        public ChannelType Channel { get; set; }
        public DateTime DateSignPlanned { get; set; }
        public int ContractTerm { get; set; }
        public Collection<AccessLevelType> AccessLevel { get; set; }
        public UserLevelType UserLevel { get; set; }

        public bool CheckAccessLevel(AccessLevelType type)
        {
            return AccessLevel != null && AccessLevel.Contains(type);
        }
    }
}
