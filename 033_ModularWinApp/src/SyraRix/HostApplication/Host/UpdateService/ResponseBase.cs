using System.Xml.Serialization;

namespace SyraRix.HostApplication.Host.UpdateService
{
    /// <summary>
    /// Base of the update service responses: the error text when the request failed.
    /// </summary>
    [XmlType(Namespace = "http://PrineNex.org/LDBSyncWebService")]
    public class ResponseBase
    {
        public string ErrorMessage { get; set; }
    }
}
