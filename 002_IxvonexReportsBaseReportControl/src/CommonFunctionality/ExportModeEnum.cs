namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality
{
    /// <summary>
    ///     Vydy vystupunich sestav
    /// </summary>
    public enum ExportModeEnum
    {
        /// <summary>
        ///     M1
        /// </summary>
        M1 = 1, 

        /// <summary>
        ///     M2
        /// </summary>
        M2 = 2, 

        /// <summary>
        ///     M3
        /// </summary>
        M3 = 3, 

        /// <summary>
        ///     M1 a M2
        /// </summary>
        M2AndM1 = 4, 

        /// <summary>
        ///     M2 a M3
        /// </summary>
        M3AndM2 = 5,

        /// <summary>
        ///     M1 (merchandiser)
        /// </summary>
        ModeMerch = M1,

        /// <summary>
        ///     M2 (supervisor)
        /// </summary>
        ModeSupervisor = M2
    }
}
