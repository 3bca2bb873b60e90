// Stands in for DevExpress.XtraGrid.Views.Grid.GridViewAppearances: appearances of a grid view's elements.
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridViewAppearances
    {
        public AppearanceObject GroupRow { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject FooterPanel { get; } = new AppearanceObject();
        public AppearanceObject BandPanel { get; } = new AppearanceObject();
    }
}
