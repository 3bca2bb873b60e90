namespace Ixvonex.Reports.BaseReportControl.CommonControls.IndicatorsGrid.DataAccess
{
    /// <summary>
    ///     Plan and/or Fact fields of a indicator can be edited.
    /// </summary>
    internal enum IndicatorEditableType
    {
        /// <summary>
        ///     Field value are undefined.
        /// </summary>
        Unknown = 0, 

        /// <summary>
        ///     Plan field can be edited, fact is not available.
        /// </summary>
        AllowPlan, 

        /// <summary>
        ///     Fact field can be edited, plan is not available.
        /// </summary>
        AllowFact, 

        /// <summary>
        ///     Plan and Fact fields can be edited.
        /// </summary>
        AllowPlanFact, 
    }
}
