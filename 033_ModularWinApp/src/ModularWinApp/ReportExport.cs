/*
 * Command-line export: it loads the named module from the modules folder and creates its first
 * concrete IReportExporter type. It then passes the export settings from the arguments and runs
 * the export.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.BaseReportControl.CommonFunctionality;

namespace ModularWinApp
{
    /// <summary>
    /// Runs a module's report exporter without the main window:
    /// ModularWinApp.exe -export &lt;module dll&gt; &lt;export type&gt; &lt;path&gt; [report date yyyy-MM-dd] [export mode] [ids 1,2,...]
    /// </summary>
    internal static class ReportExport
    {
        public const string Switch = "-export";

        public static void Run(string[] args)
        {
            string modulePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ModuleCatalog.ModulesDirectory, args[1]);
            // First throws when the module has no concrete IReportExporter type.
            Type exporterType = Assembly.LoadFrom(modulePath).GetTypes()
                .First(type => typeof(IReportExporter).IsAssignableFrom(type) && !type.IsAbstract);
            var exporter = (IReportExporter)Activator.CreateInstance(exporterType);
            // Export type and mode are enum names parsed ignoring case; an unknown name throws.
            exporter.SetExportType((ExportToType)Enum.Parse(typeof(ExportToType), args[2], true));
            exporter.SetExportPath(args[3]);
            // Optional arguments are positional: an export mode needs a date before it, and ids
            // need both.
            if (args.Length > 4)
            {
                exporter.SetReportDate(DateTime.ParseExact(args[4], "yyyy-MM-dd", CultureInfo.InvariantCulture));
            }
            if (args.Length > 5)
            {
                exporter.SetExportMode((ExportModeEnum)Enum.Parse(typeof(ExportModeEnum), args[5], true));
            }
            if (args.Length > 6)
            {
                // For example, "3,7" becomes [3, 7] and goes to each of the two extension
                // interfaces the exporter implements; a non-number throws.
                var ids = args[6].Split(',').Select(int.Parse).ToList();
                (exporter as IReportExporterExtFor178)?.SetRMsIds(ids);
                (exporter as IReportExporterExtFor188)?.SetRMsIds(ids);
            }
            exporter.ExportRun();
        }
    }
}
