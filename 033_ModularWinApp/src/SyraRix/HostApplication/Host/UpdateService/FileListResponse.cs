using System.Xml.Serialization;

namespace SyraRix.HostApplication.Host.UpdateService
{
    /// <summary>
    /// Names of the files of one part of the application.
    /// </summary>
    [XmlType(Namespace = "http://PrineNex.org/LDBSyncWebService")]
    public class FileListResponse : ResponseBase
    {
    }
}
