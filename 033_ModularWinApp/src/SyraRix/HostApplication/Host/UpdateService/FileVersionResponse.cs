using System.Xml.Serialization;
using SyraRix.HostApplication.Host.Utils;

namespace SyraRix.HostApplication.Host.UpdateService
{
    /// <summary>
    /// The server's version of a module and how the host's version compares with it.
    /// </summary>
    [XmlType(Namespace = "http://PrineNex.org/LDBSyncWebService")]
    public class FileVersionResponse : ResponseBase
    {
        public string Version { get; set; }

        public VersionStatus Status { get; set; }
    }
}
