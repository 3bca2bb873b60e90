namespace Ixvonex.Reports.BaseReportControl.CommonControls.SKUTreeConditions.DataAccess {
    /// <summary>
    /// Values run from 0 in declared order, so Common is the default value.
    /// </summary>
    public enum SKUTreeConditionsEditMode {
        Common, ReadOnly, AllowCheckSkuOnly
    }
}
