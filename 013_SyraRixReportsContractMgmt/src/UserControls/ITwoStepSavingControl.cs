namespace SyraRix.Reports.ContractMgmt.UserControls
{
    //only for internal use
    internal interface ITwoStepSavingControl
    {
        /// <summary>
        /// Gets or sets a value indicating whether [is second step required].
        /// </summary>
        /// <value><c>true</c> if [is second step required]; otherwise, <c>false</c>.</value>
        bool IsSecondStepRequired { get; set; }

        /// <summary>
        /// Method to save data when this control must be saved twice
        /// </summary>
        void SecondStageSave();
    }
}
