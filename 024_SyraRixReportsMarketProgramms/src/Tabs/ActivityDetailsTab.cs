/*
 * Shows one activity's details as a closable tab and exports whichever detail grid is current to a
 * file. The constructor connects the tab to the shared report control: it builds the content
 * control through the base Init, disables the export-all button, and subscribes to the shared
 * export and tab-close events. Those events are shared by every open tab, so each handler first
 * checks that the event targets this tab. On export, a new printable document is built from the
 * active grid, which is switched into export state only while the document is created, and then
 * written in the chosen format.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using SyraRix.Reports.MarketProgramms.UserControls;
using Ixvonex.Reports.BaseReportControl;
using DevExpress.XtraPrintingLinks;
using System;

namespace SyraRix.Reports.MarketProgramms.Tabs
{
    public class ActivityDetailsTab : CommonBaseTab, IPrint
    {
        #region Properties

        /// <summary>
        /// Typed view of the base UserControl; it is null when the hosted control is not an
        /// ActivityDetailsControl.
        /// </summary>
        public ActivityDetailsControl Content
        {
            get { return UserControl as ActivityDetailsControl; }
        }
        #endregion
        #region Constructors

        /// <summary>
        ///     Specialized constructor to create a tab with client details
        /// </summary>
        /// <param name="clientId"></param>
        public ActivityDetailsTab(BaseReportUserControl bruc, string tabName, string actionName, int clientId, int templateId) : base()
        {
            // Setup is skipped in the designer and when no report control is supplied, leaving the
            // tab empty with no event subscriptions.
            if (!DesignMode && bruc != null)
            {
                ShowCloseButton = DevExpress.Utils.DefaultBoolean.True;     // ability to close
                Bruc = bruc;
                Init(bruc, new ActivityDetailsControl(this, clientId, templateId, actionName), tabName);

                Bruc.btnExportTo.Enabled = false; // Not allow "Export All" within the Tab

                // The export handler stays attached until this tab's close button is used, and the
                // close handler removes it again.
                Bruc.ExportClick += new BaseReportUserControl.ExportMenuClickHandler(parent_ExportClick);

                Bruc.TabControl.CloseButtonClick += new EventHandler(TabControl_CloseButtonClick);
            }
        }
        #endregion

        #region IExportable implementation

        #region Methods

        private void parent_ToolButtonVisibilityCheck(object sender, DevExpress.XtraTab.XtraTabPage selectedPage)
        {
            if (this == selectedPage)
            {
                DevExpress.XtraBars.BarItem item = sender as DevExpress.XtraBars.BarItem;
                if (item != null)
                {
                    item.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                }
            }
        }

        #endregion
        #endregion
       
        #region Public Methods

        /// <summary>
        /// Does nothing while no details control is hosted, for example when the constructor
        /// skipped Init.
        /// </summary>
        public override void LoadData()
        {

          if ( Content != null)
                Content.LoadData();
        }

        #endregion

        #region IPrint implementation

        #region Methods

        /// <summary>
        /// Only the addresses and goals views are printable. If the current control is neither, the
        /// returned link has no component links and no document has been created.
        /// </summary>
        public CompositeLink PrepareCompositeLink()
        {
            CompositeLink compositeLink = new CompositeLink(new PrintingSystem());

            if (Content.CurrentBaseControl is ActivityDetailsAddresses)
            {
                ActivityDetailsAddresses currGrid = Content.CurrentBaseControl as ActivityDetailsAddresses;
                // The grid is put into export state only for document creation. RestoreAfterExport
                // runs right after CreateDocument, so the on-screen grid is back in its normal
                // state before the link is returned.
                currGrid.PrepareToExport();

                LinkCollection links = compositeLink.Links;

                PrintableComponentLink pclTotals = new PrintableComponentLink();
                pclTotals.Component = currGrid.Grid;
                links.Add(pclTotals);
                compositeLink.CreateDocument();
                currGrid.RestoreAfterExport();
            }


            if (Content.CurrentBaseControl is ActivityDetailsGoals)
            {
                 // This branch prints the banded grid of the goals view, read through
                 // Content.controlGoals rather than through the current control reference.
                 Content.controlGoals.PrepareToExport();

                LinkCollection links = compositeLink.Links;

                PrintableComponentLink pclTotals = new PrintableComponentLink();
                pclTotals.Component = Content.controlGoals.BandedGrid;
                links.Add(pclTotals);
                compositeLink.CreateDocument();

                Content.controlGoals.RestoreAfterExport(); 
            }

            return compositeLink;
        }

        private void parent_ExportClick(object sender, DevExpress.XtraTab.XtraTabPage selectedPage, ExportToType type, string fName)
        {
            // Every open tab receives the shared export event, so only the selected tab acts.
            // Formats not listed in the switch write nothing.
            if (this == selectedPage)
            {
                switch (type)
                {
                    case ExportToType.Text:
                        {
                            PrepareCompositeLink().PrintingSystem.ExportToText(fName);
                            break;
                        }
                    case ExportToType.Rtf:
                        {
                            PrepareCompositeLink().PrintingSystem.ExportToRtf(fName);
                            break;
                        }
                    case ExportToType.Pdf:
                        {
                            // Each case builds a new composite link, so the file reflects the grid
                            // as it is at click time. PDF output is compressed.
                            PrepareCompositeLink().PrintingSystem.ExportToPdf(fName, new PdfExportOptions() { Compressed = true });
                            break;
                        }
                    case ExportToType.Excel:
                        {
                            // The Excel sheet takes the tab caption as its name.
                            PrepareCompositeLink().PrintingSystem.ExportToXls(fName, new XlsExportOptions() { SheetName = this.Text });
                            break;
                        }
                    case ExportToType.Image:
                        {
                            PrepareCompositeLink().PrintingSystem.ExportToImage(fName);
                            break;
                        }
                    case ExportToType.Xlsx:
                        {
                            PrepareCompositeLink().PrintingSystem.ExportToXlsx(fName);
                            break;
                        }
                    case ExportToType.Html:
                        {
                            PrepareCompositeLink().PrintingSystem.ExportToHtml(fName);
                            break;
                        }
                    case ExportToType.MHT:
                        {
                            PrepareCompositeLink().PrintingSystem.ExportToMht(fName);
                            break;
                        }
                    case ExportToType.CSV:
                        {
                            PrepareCompositeLink().PrintingSystem.ExportToCsv(fName);
                            break;
                        }
                }
            }
        }
        #endregion
        #endregion

        private void TabControl_CloseButtonClick(object sender, EventArgs e)
        {
            DevExpress.XtraTab.ViewInfo.ClosePageButtonEventArgs args = e as DevExpress.XtraTab.ViewInfo.ClosePageButtonEventArgs;

            // All details tabs listen to the same close-button event. Only the tab whose page was
            // clicked detaches its export and close handlers and removes itself from the tab
            // control.
            if (args != null)
                if (args.Page == this)
                {
                    Bruc.ExportClick -= new BaseReportUserControl.ExportMenuClickHandler(parent_ExportClick);
                    Bruc.TabControl.CloseButtonClick -= new EventHandler(TabControl_CloseButtonClick);
                    Bruc.TabControl.TabPages.Remove(this);
                }

        }
    }
}
