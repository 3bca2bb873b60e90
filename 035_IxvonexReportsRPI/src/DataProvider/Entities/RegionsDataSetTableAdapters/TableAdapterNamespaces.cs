// Namespaces that the table adapter files import; no type of theirs is used.
namespace Ixvonex.Reports.Common.DataSourceInterfaces
{
}

namespace Ixvonex.Reports.DataAccess.DataAccess
{
}
