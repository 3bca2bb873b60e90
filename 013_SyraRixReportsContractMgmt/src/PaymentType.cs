namespace SyraRix.Reports.ContractMgmt
{
    /// <summary>
    /// Contains available payment types
    /// </summary>
    public enum PaymentType
    {
        /// <summary>
        /// prepayment
        /// </summary>
        Prepayment = 2,

        /// <summary>
        /// postpayment
        /// </summary>
        Postpayment,

        /// <summary>
        /// mix
        /// </summary>
        Mix
    }
}
