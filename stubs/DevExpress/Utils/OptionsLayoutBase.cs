// Stands in for DevExpress.Utils.OptionsLayoutBase: what a saved layout stores.
namespace DevExpress.Utils
{
    public partial class OptionsLayoutBase
    {
    }
}
