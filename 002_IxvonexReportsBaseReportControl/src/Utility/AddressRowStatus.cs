namespace Ixvonex.Reports.BaseReportControl.Utility
{
    /// <summary>
    ///     Row statuses from Addresses dialog form
    /// </summary>
    public enum AddressRowStatus
    {
        /// <summary>
        ///     Outlet is deleted
        /// </summary>
        Removed = 9, 

        /// <summary>
        ///     Outlet is added
        /// </summary>
        New = 1, 

        /// <summary>
        ///     Outlet wasn't changed
        /// </summary>
        Common = 2, 

        /// <summary>
        ///     Outlet is edited
        /// </summary>
        Edited = -1
    }
}
