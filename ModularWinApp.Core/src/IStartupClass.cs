using System.Windows.Forms;

namespace ModularWinApp.Core.Interfaces
{
    /// <summary>
    /// Entry point of a report module: the host finds it through MEF
    /// ([Export(typeof(IStartupClass))] with the "ModuleName" metadata), shows its UI in a tab
    /// and closes it.
    /// </summary>
    public interface IStartupClass
    {
        /// <summary>
        /// Gets the control that the host shows once ShowUI has returned 0.
        /// </summary>
        Control ReportControl { get; }

        /// <summary>
        /// Gets the caption of the shown report.
        /// </summary>
        string ReportCaption { get; }

        /// <summary>
        /// Shows report UI.
        /// </summary>
        /// <returns>0 if report UI has been shown otherwise 1.</returns>
        int ShowUI(int reportId, string reportCaption);

        /// <summary>
        /// Called by the host when the report tab is closed.
        /// </summary>
        void CloseUI();

        /// <summary>
        /// Asked by the host before the report tab is closed.
        /// </summary>
        bool AllowClose();

        /// <summary>
        /// Gets the module version.
        /// </summary>
        string GetVersion();
    }

    /// <summary>
    /// Metadata that every module exports with its IStartupClass.
    /// </summary>
    public interface IStartupClassMetadata
    {
        string ModuleName { get; }
    }
}
