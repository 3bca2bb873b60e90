namespace Ixvonex.Reports.BaseReportControl.CommonControls.Addresses.DataAccess
{
    /// <summary>
    ///     Possible address editor filter types
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        ///     Outlets list copied to clipboard
        /// </summary>
        Clipboard, 

        /// <summary>
        ///     Added by Thomas research
        /// </summary>
        ThomasResearch, 

        /// <summary>
        ///     Added by city filter
        /// </summary>
        Region, 

        /// <summary>
        ///     Added by store filters
        /// </summary>
        Custom
    }
}
