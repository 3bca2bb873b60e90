namespace SyraRix.Reports.ContractMgmt
{
    /// <summary>
    /// Contains available detail tab types
    /// </summary>
    public enum ContractDetailsTabType
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = -1,
		
		/// <summary>
        /// Default
        /// </summary>
        Common = 0,

        /// <summary>
        /// Advert
        /// </summary>
        Advert,

        /// <summary>
        /// Investments
        /// </summary>
        Investments,

        /// <summary>
        /// Conditions
        /// </summary>
        Conditions,

        /// <summary>
        /// Addresses
        /// </summary>
        Addresses,
        /// <summary>
        /// Control Group
        /// </summary>
        ControlGroup
    }
}
