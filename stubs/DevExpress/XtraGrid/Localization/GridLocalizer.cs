// Stands in for DevExpress.XtraGrid.Localization.GridLocalizer: the grid's captions, replaceable by a derived localizer.
namespace DevExpress.XtraGrid.Localization
{
    public partial class GridLocalizer
    {
        private static GridLocalizer active = new GridLocalizer();

        public static GridLocalizer Active
        {
            get { return active; }
            set { active = value ?? new GridLocalizer(); }
        }

        public virtual string GetLocalizedString(GridStringId id)
        {
            return id.ToString();
        }
    }
}
