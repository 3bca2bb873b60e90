using System.Xml.Serialization;

namespace SyraRix.HostApplication.Host.UpdateService
{
    /// <summary>
    /// Names a module file and the version the host has of it.
    /// </summary>
    [XmlType(Namespace = "http://PrineNex.org/LDBSyncWebService")]
    public class GetModuleRequest : RequestBase
    {
        public string ModuleName { get; set; }

        public string Version { get; set; }
    }
}
