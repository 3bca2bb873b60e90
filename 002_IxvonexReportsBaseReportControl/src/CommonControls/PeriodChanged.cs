namespace Ixvonex.Reports.BaseReportControl.CommonControls
{
    #region


    #endregion

    /// <summary>
    ///     The period changed event handler.
    /// </summary>
    /// <param name="sender">
    ///     The sender.
    /// </param>
    /// <param name="args">
    ///     The args.
    /// </param>
    public delegate void PeriodChanged(object sender, PeriodChangedArgs args);
}
