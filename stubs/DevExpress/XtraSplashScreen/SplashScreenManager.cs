// Stands in for DevExpress.XtraSplashScreen.SplashScreenManager; nothing calls it, its namespace is imported (part 011).
namespace DevExpress.XtraSplashScreen
{
    public partial class SplashScreenManager
    {
    }
}
