// Namespaces that MainForm.cs imports and nothing in the module uses: declared empty so that its using directives resolve.
namespace Ixvonex.Reports.DataAccess.DataEvent
{
}

namespace Ixvonex.Reports.Common.Diagnostics
{
}
