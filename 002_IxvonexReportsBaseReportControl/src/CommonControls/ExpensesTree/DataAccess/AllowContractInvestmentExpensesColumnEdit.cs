namespace Ixvonex.Reports.BaseReportControl.CommonControls.ExpensesTree.DataAccess
{
    /// <summary>
    ///     Contract invesment columns availability properties.
    /// </summary>
    internal enum AllowContractInvestmentExpensesColumnEdit
    {
        /// <summary>
        ///     None. For adding new investments activity.
        /// </summary>
        None, 

        /// <summary>
        ///     For quantity.
        /// </summary>
        Quantity, 

        /// <summary>
        ///     For plan. For changing existing.
        /// </summary>
        Plan, 

        /// <summary>
        ///     For included checkbox. For excluding existing.
        /// </summary>
        IsIncluded
    }
}
