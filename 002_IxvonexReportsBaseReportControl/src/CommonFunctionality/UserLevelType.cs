namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality
{
    /// <summary>
    ///     Typ urovne uzivatele
    /// </summary>
    public enum UserLevelType
    {
        /// <summary>
        ///     Neznama uroven
        /// </summary>
        Unknown = 0, 

        /// <summary>
        ///     M2
        /// </summary>
        M2 = 2, 

        /// <summary>
        ///     M3
        /// </summary>
        M3 = 3, 

        /// <summary>
        ///     M4
        /// </summary>
        M4 = 4, 

        /// <summary>
        ///     M5
        /// </summary>
        M5 = 5
    }
}
