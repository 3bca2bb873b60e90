namespace Ixvonex.Reports.BaseReportControl.CommonControls.IndicatorsGrid.DataAccess
{
    /// <summary>
    ///     Indicator ids of the indicators grid rows (INDICATOR_ID); the plan volume indicator is 2.
    /// </summary>
    public enum IndicatorType
    {
        Unknown = 0,
        ContractSumYtd = 1,
        TargetV = 2,
        TargetVYtd = 3,
        InvestmentSumYtd = 4,
        SeasonFactor = 5,
        Uplift = 6,
        InvestmentsWeight = 7,
        Efficiency = 8,
        MacoYtd = 9,
        IncrementalMacoYtd = 10,
        MacoDalYtd = 11
    }
}
