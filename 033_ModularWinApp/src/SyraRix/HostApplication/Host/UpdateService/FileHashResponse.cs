using System.Xml.Serialization;

namespace SyraRix.HostApplication.Host.UpdateService
{
    /// <summary>
    /// Hash of a file as the server holds it.
    /// </summary>
    [XmlType(Namespace = "http://PrineNex.org/LDBSyncWebService")]
    public class FileHashResponse : ResponseBase
    {
    }
}
