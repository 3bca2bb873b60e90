using System.Xml.Serialization;

namespace SyraRix.HostApplication.Host.UpdateService
{
    /// <summary>
    /// A module file as the server holds it.
    /// </summary>
    [XmlType(Namespace = "http://PrineNex.org/LDBSyncWebService")]
    public class GetModuleResponse : ResponseBase
    {
    }
}
