// The SV report files name these namespaces in using lines and use nothing from them; each type
// below only gives its namespace its name.
namespace Ixvonex.Reports.ModelDataProvider.Services { internal static class NamespacePlaceholder { } }
namespace Ixvonex.Reports.DataAccess.ConnectionManagement { internal static class NamespacePlaceholder { } }
namespace Ixvonex.Reports.HostApplication.HostPos.Report.PortableHost { internal static class NamespacePlaceholder { } }
namespace Ixvonex.Reports.HostApplication.Reporting { internal static class NamespacePlaceholder { } }
namespace Ixvonex.Reports.Apacs { internal static class NamespacePlaceholder { } }
namespace SyraRix.HostApplication.Report.UserControlWithContract { internal static class NamespacePlaceholder { } }
namespace SyraRix.HostApplication.Core { internal static class NamespacePlaceholder { } }
namespace SyraRix.Reports.DataProvider.Entities { internal static class NamespacePlaceholder { } }
