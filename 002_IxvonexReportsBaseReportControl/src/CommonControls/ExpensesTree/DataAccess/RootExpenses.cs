namespace Ixvonex.Reports.BaseReportControl.CommonControls.ExpensesTree.DataAccess
{
    /// <summary>
    ///     The root expenses value constants.
    /// </summary>
    internal enum RootExpenses
    {
        /// <summary>
        ///     The unknown.
        /// </summary>
        Unknown = 0, 
        
        /// <summary>
        ///     The sum without taxes.
        /// </summary>
        SumWithoutTaxes = -1, 
        
        /// <summary>
        ///     The retrobonus.
        /// </summary>
        Retrobonus = -2, 
    }
}
