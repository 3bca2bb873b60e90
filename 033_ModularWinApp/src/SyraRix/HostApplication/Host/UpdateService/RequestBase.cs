using System.Xml.Serialization;

namespace SyraRix.HostApplication.Host.UpdateService
{
    /// <summary>
    /// Base of the update service requests.
    /// </summary>
    [XmlType(Namespace = "http://PrineNex.org/LDBSyncWebService")]
    public class RequestBase
    {
    }
}
