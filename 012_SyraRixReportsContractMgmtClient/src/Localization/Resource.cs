/*
 * Exposes the client card's texts under this namespace by forwarding each property to the
 * same-named member of ContractMgmtClients.Resource. Nothing is stored here: every read goes to
 * that class again and returns whatever it gives at that moment.
 */
namespace SyraRix.Reports.ContractMgmtClients.Localization
{
    /// <summary>
    /// The client card's texts, read from the module's resources.
    /// </summary>
    internal static class Resource
    {
        /// <summary>
        /// Each text added here needs its member in ContractMgmtClients.Resource as well, or this
        /// class does not compile.
        /// </summary>
        internal static string TabInfo { get { return ContractMgmtClients.Resource.TabInfo; } }
        internal static string TabAddresses { get { return ContractMgmtClients.Resource.TabAddresses; } }
        internal static string TabContracts { get { return ContractMgmtClients.Resource.TabContracts; } }
        internal static string TabHistory { get { return ContractMgmtClients.Resource.TabHistory; } }
        internal static string ConfirmClientDelete { get { return ContractMgmtClients.Resource.ConfirmClientDelete; } }
        internal static string ErrorClientWithThisNameExists { get { return ContractMgmtClients.Resource.ErrorClientWithThisNameExists; } }
        internal static string SaveInvalidDataSingle { get { return ContractMgmtClients.Resource.SaveInvalidDataSingle; } }
        internal static string SaveInvalidDataMultiple { get { return ContractMgmtClients.Resource.SaveInvalidDataMultiple; } }
        internal static string SavedSuccessfull { get { return ContractMgmtClients.Resource.SavedSuccessfull; } }
        internal static string SaveError { get { return ContractMgmtClients.Resource.SaveError; } }
    }
}
