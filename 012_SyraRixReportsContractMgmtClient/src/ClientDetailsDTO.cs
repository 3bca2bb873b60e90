/*
 * Holds a client's requisites as ClientDetailsCommon.GetAllFields fills them: trimmed texts plus
 * the selected tax and city ids, with Id set to the client id passed in.
 */
namespace SyraRix.Reports.ContractMgmtClients
{
    /// <summary>
    /// A client's common data as the client card edits it and spDW_CCM_Insert/UpdateContractClient save it.
    /// </summary>
    public class ClientDetailsDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Edrpou { get; set; }
        public string Iin { get; set; }
        /// <summary>
        /// Filled from the combo's selected value through ConvertEx.ToInt.
        /// </summary>
        public int TaxId { get; set; }
        public int CityId { get; set; }
        public string Bookkeeper { get; set; }
        public string BookkeeperPhone { get; set; }
        public string Notes { get; set; }
        public string ContactName { get; set; }
        public string ContactPosition { get; set; }
        public string ContactPhone { get; set; }
        public string ContactMobile { get; set; }
        public string ContactEmail { get; set; }
    }
}
