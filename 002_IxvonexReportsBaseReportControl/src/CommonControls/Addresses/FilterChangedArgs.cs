namespace Ixvonex.Reports.BaseReportControl.CommonControls.Addresses
{
    using System;

    using Ixvonex.Reports.BaseReportControl.CommonControls.Addresses.DataAccess;
    using Ixvonex.Reports.BaseReportControl.Utility;

    /// <summary>
    ///     Event arguments for <see cref="AddressesControl.FilterChanged" /> event
    /// </summary>
    public class FilterChangedArgs : EventArgs
    {
        #region Properties

        /// <summary>
        ///     Addresses filter info - filter type with it's parameter <see cref="AddressesInformation" />
        /// </summary>
        public AddressesInformation FilterInfo { get; set; }

        /// <summary>
        ///     Selected branches IDs to filter
        ///     <remarks>
        ///         comma separated list of positive integers
        ///         <example>
        ///             1,4,16
        ///         </example>
        ///     </remarks>
        /// </summary>
        public string PocIds { get; set; }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="FilterChangedArgs" /> class.
        /// </summary>
        public FilterChangedArgs()
        {
        }

        #endregion
    }
}
