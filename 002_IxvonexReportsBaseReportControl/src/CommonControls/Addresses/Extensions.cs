namespace Ixvonex.Reports.BaseReportControl.CommonControls.Addresses
{
    using DevExpress.XtraBars;

    /// <summary>
    ///     Item extensions
    /// </summary>
    public static class Extensions
    {
        #region Public Methods and Operators

        /// <summary>
        ///     Determines whether the specified <see cref="BarItem" /> is visible.
        /// </summary>
        /// <param name="barItem">
        ///     The <see cref="BarItem" />.
        /// </param>
        /// <returns>
        ///     <c>True</c> if the specified <see cref="BarItem" /> is visible; otherwise, <c>false</c> .
        /// </returns>
        public static bool Visible(this BarItem barItem)
        {
            // Only Always counts as visible, so an item in any other visibility state, such as
            // OnlyInCustomizing, reads as hidden.
            return barItem.Visibility == BarItemVisibility.Always;
        }

        /// <summary>
        ///     Sets the visible state of the specified <see cref="BarItem" /> .
        /// </summary>
        /// <param name="barItem">
        ///     The <see cref="BarItem" />
        /// </param>
        /// <param name="visible">
        ///     <c>True</c> to make the <see cref="BarItem" /> visible; otherwise, <c>false</c> .
        /// </param>
        public static void Visible(this BarItem barItem, bool visible)
        {
            // Hiding uses Never rather than OnlyInCustomizing, so a hidden item also drops out of
            // the customization menu. Reading it back through the getter returns the same flag.
            barItem.Visibility = visible ? BarItemVisibility.Always : BarItemVisibility.Never;
        }

        #endregion
    }
}
