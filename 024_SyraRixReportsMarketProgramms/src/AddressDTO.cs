/*
 * Carries an address list, a comment and a filter id into DataProvider's address calls, which
 * report errors back through the inherited ErrorableDTO fields. Every property other than Data
 * forwards to Data, so Data must be set first.
 */
using System.Collections.Generic;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.MarketProgramms
{
    public class AddressDTO : ErrorableDTO
    {
        public AddressesInformation Data { get; set; }
        public List<string> AddressesList
        {
            // Reads DedupedAddressesList, not the AddressesList that the setter writes, so a read
            // need not return what was set.
            get {return Data.DedupedAddressesList;}
            set
            {
                Data.AddressesList = value;
            }
        }
        public string Comment
        {
            get { return Data.Comment; }
            set
            {
                Data.Comment = value;
            }
        }
        public long ThRFilterId
        {
            get { return Data.ThRFilterId; }
            set
            {
                Data.ThRFilterId = value;
            }
        }
    }
}
