// Stands in for DevExpress.XtraPrinting.LinkCollection: the links of a printing system or composite link.
using System.Collections.Generic;

namespace DevExpress.XtraPrinting
{
    public partial class LinkCollection : List<LinkBase>
    {
        private readonly PrintingSystemBase owner;

        public LinkCollection() { }
        internal LinkCollection(PrintingSystemBase owner) { this.owner = owner; }

        public new void Add(LinkBase link)
        {
            if (owner != null) link.PrintingSystemBase = owner;
            base.Add(link);
        }

        public void AddRange(object[] links)
        {
            foreach (LinkBase link in links) Add(link);
        }
    }
}
