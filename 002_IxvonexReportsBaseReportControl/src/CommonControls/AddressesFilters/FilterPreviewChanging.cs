namespace Ixvonex.Reports.BaseReportControl.CommonControls.AddressesFilters
{
    /// <summary>
    ///     Filter preview changing event delegate
    /// </summary>
    /// <param name="args">
    ///     Filter preview changing event arguments
    /// </param>
    public delegate void FilterPreviewChangingHandler(FilterPreviewChangingArgs args);
}
