// Stands in for DevExpress.XtraBars.LinkPersistInfo: one item link of a bar, optionally starting a group.
namespace DevExpress.XtraBars
{
    public partial class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
            : this(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; private set; }
        public bool BeginGroup { get; private set; }
    }
}
