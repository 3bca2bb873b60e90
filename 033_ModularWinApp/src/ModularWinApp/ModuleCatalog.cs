using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Reflection;
using ModularWinApp.Core.Interfaces;

namespace ModularWinApp
{
    /// <summary>
    /// Finds the report modules (IStartupClass exports with their ModuleName) in the modules folder.
    /// </summary>
    public class ModuleCatalog
    {
        public const string ModulesDirectory = "Modules";

        private readonly CompositionContainer _container;

        public ModuleCatalog(string modulesPath)
        {
            ModulesPath = modulesPath;
            LoadErrors = new List<string>();
            var catalog = new AggregateCatalog();
            if (Directory.Exists(modulesPath))
            {
                foreach (string file in Directory.GetFiles(modulesPath, "*.dll"))
                {
                    // A file that is no assembly, or whose types cannot load, is left out and named in LoadErrors.
                    try
                    {
                        var assemblyCatalog = new AssemblyCatalog(Assembly.LoadFrom(file));
                        assemblyCatalog.Parts.ToList();
                        catalog.Catalogs.Add(assemblyCatalog);
                    }
                    catch (Exception ex)
                    {
                        var typeLoad = ex as ReflectionTypeLoadException;
                        LoadErrors.Add(Path.GetFileName(file) + ": " + (typeLoad != null ? typeLoad.LoaderExceptions[0].Message : ex.Message));
                    }
                }
            }
            _container = new CompositionContainer(catalog);
            ModuleNames = _container.GetExports<IStartupClass, IStartupClassMetadata>()
                .Select(export => export.Metadata.ModuleName).OrderBy(name => name).ToList();
        }

        public string ModulesPath { get; private set; }

        public List<string> ModuleNames { get; private set; }

        public List<string> LoadErrors { get; private set; }

        /// <summary>
        /// Creates a new instance of the module's start class, so every opened report has its own.
        /// </summary>
        public IStartupClass CreateModule(string moduleName)
        {
            var import = new ContractBasedImportDefinition(
                AttributedModelServices.GetContractName(typeof(IStartupClass)),
                AttributedModelServices.GetTypeIdentity(typeof(IStartupClass)),
                null, ImportCardinality.ZeroOrMore, false, false, CreationPolicy.NonShared);
            Export export = _container.GetExports(import)
                .First(e => Equals(e.Metadata["ModuleName"], moduleName));
            return (IStartupClass)export.Value;
        }
    }
}
