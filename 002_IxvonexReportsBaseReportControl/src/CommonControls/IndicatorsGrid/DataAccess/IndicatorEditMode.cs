namespace Ixvonex.Reports.BaseReportControl.CommonControls.IndicatorsGrid.DataAccess {
    /// <summary>
    /// Values run from 0 in declared order, so Common is the default value.
    /// </summary>
    public enum IndicatorEditMode {
        Common, ReadOnly, PlanReadOnly
    }
}
