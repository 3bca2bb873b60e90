namespace SyraRix.Reports.ContractMgmt
{
    /// <summary>
    /// Contains available payment schema types.
    /// </summary>
    public enum PaymentSchema
    {
        /// <summary>
        /// monthly payment
        /// </summary>
        Monthly,

        /// <summary>
        /// quarterly payment
        /// </summary>
        Quarterly
    }
}
