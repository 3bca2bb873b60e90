namespace SyraRix.Reports.ContractMgmtClients
{
    /// <summary>
    /// What every tab of one client card shares: the user's access and level, and whether the user
    /// may reach every outlet of the client.
    /// </summary>
    public class CommonBaseExternalData
    {
        public int AccessLevel { get; set; }
        public UserLevelType UserLevel { get; set; }
        public bool HasAccessToAllAddresses { get; set; }

        public bool CheckAccessLevel(AccessLevelType type)
        {
            return AccessLevel == (int)type;
        }
    }
}
