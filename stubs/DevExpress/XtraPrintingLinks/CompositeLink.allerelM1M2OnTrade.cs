// Stands in for DevExpress.XtraPrintingLinks.CompositeLink: the space between its links (plain output keeps none).
namespace DevExpress.XtraPrintingLinks
{
    public partial class CompositeLink
    {
        public int BreakSpace { get; set; }
    }
}
