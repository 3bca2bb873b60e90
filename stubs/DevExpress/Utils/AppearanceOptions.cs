// Stands in for DevExpress.Utils.AppearanceOptions: which appearance settings are in use.
namespace DevExpress.Utils
{
    public partial class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseBorderColor { get; set; }

        public void Assign(AppearanceOptions source)
        {
            UseBackColor = source.UseBackColor; UseForeColor = source.UseForeColor; UseFont = source.UseFont;
            UseTextOptions = source.UseTextOptions; UseBorderColor = source.UseBorderColor;
        }
    }
}
