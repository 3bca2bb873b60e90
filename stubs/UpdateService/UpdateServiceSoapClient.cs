// Stands in for the update web service behind UpdateServiceSoap and its generated client: answers the module version check from the module file the request names.
using System;
using System.IO;
using System.Reflection;
using SyraRix.HostApplication.Host.Utils;

namespace SyraRix.HostApplication.Host.UpdateService
{
    public partial class UpdateServiceSoapClient : UpdateServiceSoap
    {
        public FileVersionResponse GetModuleVersion(GetModuleRequest request)
        {
            // Only GetModuleVersionWithPath answers in this stub, by reading the assembly version
            // of the named file in the given folder. Every other operation throws
            // NotSupportedException instead of returning a response.
            throw new NotSupportedException();
        }

        public FileVersionResponse GetModuleVersionWithPath(GetModuleRequest request, string pathToDirectory)
        {
            var response = new FileVersionResponse();
            string path = Path.Combine(pathToDirectory, request.ModuleName);
            if (!File.Exists(path))
            {
                response.ErrorMessage = "Module " + request.ModuleName + " is not on the server.";
                return response;
            }
            Version serverVersion = AssemblyName.GetAssemblyName(path).Version;
            int compared = new Version(request.Version).CompareTo(serverVersion);
            response.Version = serverVersion.ToString();
            response.Status = compared == 0 ? VersionStatus.VersionsAreEqual
                : compared < 0 ? VersionStatus.CurrentVersionIsLess : VersionStatus.ServerVersionIsLess;
            return response;
        }

        public GetModuleResponse GetModule(GetModuleRequest request)
        {
            throw new NotSupportedException();
        }

        public GetModuleResponse GetModuleWithPath(GetModuleRequest request, string pathToDirectory)
        {
            throw new NotSupportedException();
        }

        public FileHashResponse GetFileHash(GetModuleRequest request)
        {
            throw new NotSupportedException();
        }

        public FileListResponse GetApplicationFileList()
        {
            throw new NotSupportedException();
        }

        public FileListResponse GetUpdaterFileList()
        {
            throw new NotSupportedException();
        }

        public FileListResponse GetHostBaseFileList()
        {
            throw new NotSupportedException();
        }
    }
}
