namespace Ixvonex.Reports.BaseReportControl.CommonControls.ExpensesTree.DataAccess
{
    /// <summary>
    ///     The summary cost value constants.
    /// </summary>
    public enum SummaryCost
    {
        /// <summary>
        ///     Unknown.
        /// </summary>
        Unknown, 
        
        /// <summary>
        ///     Total without taxes.
        /// </summary>
        TotalWithoutTaxes, 
        
        /// <summary>
        ///     Sum without CAPEX.
        /// </summary>
        SumWithoutCAPEX, 

        /// <summary>
        /// Sum With CAPEX.
        /// </summary>
        SumWithCAPEX,

        /// <summary>
        ///     Sum with advert tax.
        /// </summary>
        SumAdvertTax, 

        /// <summary>
        ///     VAT.
        /// </summary>
        VAT,

        /// <summary>
        /// The total investment
        /// </summary>
        TotalInvestments
    }
}
