namespace Ixvonex.Reports.BaseReportControl.CommonControls.TreeRates
{
    #region


    using DevExpress.XtraGrid.Views.Base;

    #endregion

    /// <summary>
    ///     Callback to physically draw a tree node cell. Called each time a cell is being painted.
    /// </summary>
    /// <param name="sender">
    ///     Sender
    /// </param>
    /// <param name="e">
    ///     Painting arguments
    /// </param>
    /// <param name="cellValue">
    /// </param>
    /// <returns>
    ///     <c>true</c> if cell is drawn, otherwise <c>false</c>
    /// </returns>
    public delegate bool Drawer(object sender, RowCellCustomDrawEventArgs e, object cellValue);

    /// <summary>
    ///     Own drawers factory contract. Used to supply more accurate drawing to the tree control.
    /// </summary>
    public interface IDrawerFactory
    {
        #region Public Methods and Operators

        /// <summary>
        ///     The get drawer.
        /// </summary>
        /// <param name="drawerName">
        ///     The drawer name.
        /// </param>
        /// <returns>
        ///     Drawer registered under supplied name
        /// </returns>
        Drawer GetDrawer(string drawerName);

        #endregion
    }
}
