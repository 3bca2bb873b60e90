namespace Ixvonex.Reports.BaseReportControl.CommonControls.Addresses.DataAccess
{
    /// <summary>
    ///     Addresses edit mode
    /// </summary>
    public enum AddressEditMode
    {
        /// <summary>
        ///     Edit is allowed add/remove
        /// </summary>
        AllowAll, 

        /// <summary>
        ///     Read only grid
        /// </summary>
        ReadOnly, 

        /// <summary>
        ///     Only add function will be allowed
        /// </summary>
        AllowAddOnly, 

        /// <summary>
        ///     Only remove function will be allowed
        /// </summary>
        AllowRemoveOnly
    }
}
