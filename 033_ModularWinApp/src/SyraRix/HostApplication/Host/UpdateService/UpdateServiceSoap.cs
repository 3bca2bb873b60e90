using System.ServiceModel;

namespace SyraRix.HostApplication.Host.UpdateService
{
    /// <summary>
    /// Defines interface for Update Service.
    /// </summary>
    [ServiceContract(Namespace = "http://PrineNex.org/LDBSyncWebService", ConfigurationName = "UpdateService.UpdateServiceSoap")]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public interface UpdateServiceSoap
    {
        /// <summary>
        /// Gets module host part.
        /// </summary>
        /// <param name="request">Request parameters.</param>
        /// <returns>Response from service.</returns>
        [OperationContract(Action = "http://PrineNex.org/LDBSyncWebService/GetModule", ReplyAction = "*")]
        [ServiceKnownType(typeof(ResponseBase))]
        [ServiceKnownType(typeof(RequestBase))]
        [XmlSerializerFormat(SupportFaults = true)]
        GetModuleResponse GetModule(GetModuleRequest request);

        /// <summary>
        /// Gets module host part.
        /// </summary>
        /// <param name="request">Request parameters.</param>
        /// <param name="pathToDirectory">Module path.</param>
        /// <returns>Response from service.</returns>
        [OperationContract(Action="http://PrineNex.org/LDBSyncWebService/GetModuleWithPath", ReplyAction="*")]
        [ServiceKnownType(typeof(ResponseBase))]
        [ServiceKnownType(typeof(RequestBase))]
        [XmlSerializerFormat(SupportFaults = true)]
        GetModuleResponse GetModuleWithPath(GetModuleRequest request, string pathToDirectory);

        /// <summary>
        /// Gets module version.
        /// Method checks server version and file version from disk.
        /// </summary>
        /// <param name="request">Request parameters.</param>
        /// <returns>Returns the actial information about module version (Module should exist on the disk). </returns>
        [OperationContract(Action = "http://PrineNex.org/LDBSyncWebService/GetModuleVersion", ReplyAction = "*")]
        [ServiceKnownType(typeof(ResponseBase))]
        [ServiceKnownType(typeof(RequestBase))]
        [XmlSerializerFormat(SupportFaults = true)]
        FileVersionResponse GetModuleVersion(GetModuleRequest request);

        /// <summary>
        /// Gets module version.
        /// Method checks server version and file version from disk.
        /// </summary>
        /// <param name="request">Request parameters.</param>
        /// <param name="pathToDirectory">Module path.</param>
        /// <returns>Returns the actial information about module version (Module should exist on the disk). </returns>
        [OperationContract(Action = "http://PrineNex.org/LDBSyncWebService/GetModuleVersionWithPath", ReplyAction = "*")]
        [ServiceKnownType(typeof(ResponseBase))]
        [ServiceKnownType(typeof(RequestBase))]
        [XmlSerializerFormat(SupportFaults = true)]
        FileVersionResponse GetModuleVersionWithPath(GetModuleRequest request, string pathToDirectory);
        
        /// <summary>
        /// Gets file hash.
        /// </summary>
        /// <param name="request">Request parameters.</param>
        /// <returns>Response with file hash.</returns>
        [OperationContract(Action = "http://PrineNex.org/LDBSyncWebService/GetFileHash", ReplyAction = "*")]
        [ServiceKnownType(typeof(ResponseBase))]
        [ServiceKnownType(typeof(RequestBase))]
        [XmlSerializerFormat(SupportFaults = true)]
        FileHashResponse GetFileHash(GetModuleRequest request);
        
        /// <summary>
        /// Gets application files list.
        /// </summary>
        /// <returns>Response with file list.</returns>
        [OperationContract(Action = "http://PrineNex.org/LDBSyncWebService/GetApplicationFileList", ReplyAction = "*")]
        [ServiceKnownType(typeof(ResponseBase))]
        [ServiceKnownType(typeof(RequestBase))]
        [XmlSerializerFormat(SupportFaults = true)]
        FileListResponse GetApplicationFileList();

        /// <summary>
        /// Gets Updater files list.
        /// </summary>
        /// <returns>Response with file list.</returns>
        [OperationContract(Action = "http://PrineNex.org/LDBSyncWebService/GetUpdaterFileList", ReplyAction = "*")]
        [ServiceKnownType(typeof(ResponseBase))]
        [ServiceKnownType(typeof(RequestBase))]
        [XmlSerializerFormat(SupportFaults = true)]
        FileListResponse GetUpdaterFileList();

        /// <summary>
        /// Gets HostBase files list.
        /// </summary>
        /// <returns>Response with file list.</returns>
        [OperationContract(Action = "http://PrineNex.org/LDBSyncWebService/GetHostBaseFileList", ReplyAction = "*")]
        [ServiceKnownType(typeof(ResponseBase))]
        [ServiceKnownType(typeof(RequestBase))]
        [XmlSerializerFormat(SupportFaults = true)]
        FileListResponse GetHostBaseFileList();
    }
}
