/*
 * Base control for report tabs that keeps the report settings and source table every tab shares,
 * and tells subscribers when a non-null table arrives. Derived tabs override ExportTo, which
 * returns null here, and can call ExportGridControlTo to append their titled grid to a shared
 * composite link. Export failures are shown to the user in a message box.
 */
namespace CyvaLia.RPTCAnalysis.UserControls {
    using System;
    using System.Windows.Forms;
    using System.Data;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraPrintingLinks;
    using DevExpress.XtraGrid;
    using Ixvonex.Reports.BaseReportControl;
    using CyvaLia.RPTCAnalysis.Localization;
    using CyvaLia.RPTCAnalysis.UserControls.Contracts;
    using CyvaLia.RPTCAnalysis.UserControls.Contracts.Delegates;

    public partial class BaseTabReport : UserControl {

        /// <summary>
        /// Font-based autoscaling at a 6x13 base lets the tab rescale with system font size, and
        /// filling the parent lets it occupy its whole tab page.
        /// </summary>
        public BaseTabReport() {
            this.InitializeComponent();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Dock = DockStyle.Fill;
        }

        #region Fields & Properties
        private string tabName = "Tab";
        public string TabName {
            get {
                return this.tabName;
            }
            protected set {
                this.tabName = value;
            }
        }

        // Event will notification all controls about datasource availability
        internal event DataSourceChanged SourceInitializedEvent;
        #endregion

        #region Two elements used by all tabs
        protected ReportSettings reportSettings;
        internal DataTable sourceDataTable;
        #endregion

        internal void SetReportSetting(ReportSettings initialSettings) {
            this.reportSettings = initialSettings;
        }

        /// <summary>
        /// A null table is still stored, but SourceInitializedEvent fires only for a non-null table
        /// and only when someone has subscribed.
        /// </summary>
        internal void SetSource(DataTable source) {
            this.sourceDataTable = source;
            if (source != null && this.SourceInitializedEvent != null) {
                this.SourceInitializedEvent(source);
            }
        }

        internal virtual CompositeLink ExportTo(ExportToType exportType, CompositeLink compositeLink) {
            return null;
        }

        /// <summary>
        /// Print and PrintPreview add nothing. Every other type appends the tab title, the grid and
        /// a single-space spacer, then rebuilds the document. Exceptions are swallowed, and the
        /// same link is returned in every case, so callers can chain tabs.
        /// </summary>
        internal virtual CompositeLink ExportGridControlTo(GridControl gridControl, CompositeLink compositeLink, ExportToType type) {
            if (gridControl  != null) {
                try {
                    switch (type) {
                        case ExportToType.Print:
                        case ExportToType.PrintPreview:
                            break;
                        default: // all other options
                            compositeLink.Links.Add(new RichTextBoxLink { RichTextBox = new RichTextBox { Text = GetTabText() } });
                            compositeLink.Links.Add(new DevExpress.XtraPrinting.PrintableComponentLink { Component = gridControl });
                            compositeLink.Links.Add(new RichTextBoxLink { RichTextBox = new RichTextBox { Text = " " } });
                            compositeLink.CreateDocument();
                            break;
                    }
                } catch (Exception) {
                }
            }
            return compositeLink;
        }

        /// <summary>
        /// With the default TabName "Tab" this returns "\nTab\n", placing the title on its own
        /// line.
        /// </summary>
        protected string GetTabText() {
            return "\n" + TabName + "\n";
        }

        /// <summary>
        /// The inner exception's message is appended on a new line only when it is non-empty; with
        /// a null ex, only the file-name text is shown.
        /// </summary>
        internal static void HandleExportException(Exception ex, string fileName) {
            string message = String.Format(Resource.ExportError, fileName);
            if (ex != null) {
                message += String.Format(Resource.ExportErrorAddInfo, ex.Message);
                if (ex.InnerException != null && !String.IsNullOrEmpty(ex.InnerException.Message)) {
                    message += String.Format("\n{0}", ex.InnerException.Message);
                }
            }
            MessageBox.Show(message, Resource.Error);
        }
    }
}
