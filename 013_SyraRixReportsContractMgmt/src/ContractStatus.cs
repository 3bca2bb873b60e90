namespace SyraRix.Reports.ContractMgmt
{
    /// <summary>
    /// Contract states; the values are the IDs of spDW_CM_GetContractStatusesList.
    /// </summary>
    public enum ContractStatus
    {
        Unknown = 0,
        New = 1,
        OnApproval = 2,
        Approved = 3,
        Declined = 4,
        Active = 5,
        Closed = 6
    }
}
