// Stands in for DevExpress.XtraBars.BarOptions (Bar.OptionsBar).
namespace DevExpress.XtraBars
{
    public partial class BarOptions
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; } = true;
        public bool UseWholeRow { get; set; }
    }
}
