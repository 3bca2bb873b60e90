namespace SyraRix.Reports.ContractMgmt.UserControls
{
    /// <summary>
    /// The control group: outlets kept out of the contract to compare its effect with.
    /// </summary>
    public class ContractDetailsControlGroup : ContractDetailsAddresses
    {
        public ContractDetailsControlGroup()
            : base(true)
        {
        }
    }
}
