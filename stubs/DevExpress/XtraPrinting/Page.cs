// Stands in for DevExpress.XtraPrinting.Page: one page of a document and its margins.
namespace DevExpress.XtraPrinting
{
    public partial class Page
    {
        public MarginsF MarginsF { get; } = new MarginsF();
    }
}
