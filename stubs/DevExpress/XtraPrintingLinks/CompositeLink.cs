// Stands in for DevExpress.XtraPrintingLinks.CompositeLink: one document built from several links in turn.
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraPrintingLinks
{
    public partial class CompositeLink : LinkBase
    {
        public CompositeLink() { }
        public CompositeLink(PrintingSystemBase printingSystem) : base(printingSystem) { }

        public LinkCollection Links { get; } = new LinkCollection();

        internal override IEnumerable<string[]> GetRows() { return Links.SelectMany(l => l.GetRows()).ToList(); }
    }
}
