/*
 * Builds the printable and exported form of a report tab. PrepareCompositeLink chains a blank
 * line, the tab header and each printable component, each followed by a spacer line, into one
 * composite link on a shared printing system. It builds every link's document, then sets
 * page-width fit and margins, and for PDF with the fit flag it shrinks the whole document to one
 * page. CreateGridControl and CreateSettingSection put a read-only header grid on a tab that shows
 * the main header as a group row and display parameters as name/value pairs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Ixvonex.Reports.BaseReportControl.BaseReportTabForm;
using Ixvonex.Reports.BaseReportControl.DataAccess;
using Ixvonex.Reports.BaseReportControl.Utility;
using Ixvonex.Reports.Common.Enums;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Ixvonex.Reports.BaseReportControl.Utility
{
    public static class TabOperationHelper
    {
        public static CompositeLink PrepareCompositeLink(ExportToType exportType, string tabHeader, List<IPrintable> components, bool feetToOnePage)
        {
            var compositeLink = new CompositeLink(new PrintingSystem());

            // The first two links are a blank line and the header text; with two components the
            // list ends up with six links.
            compositeLink.Links.Add(new RichTextBoxLink() { RichTextBox = new RichTextBox() { Text = "" } });
            compositeLink.Links.Add(new RichTextBoxLink() { RichTextBox = new RichTextBox() { Text = tabHeader } });

            compositeLink.PaperKind = PaperKind.A4Rotated;

            for (int i = 0; i < components.Count; i++)
            {
                compositeLink.Links.Add(new PrintableComponentLink() { Component = components[i] });
                compositeLink.Links.Add(new RichTextBoxLink() { RichTextBox = new RichTextBox() { Text = " " } });
            }

            // Each child link gets its document built into the composite's printing system before
            // the composite document itself is created.
            ExportFormat(ref compositeLink);

            compositeLink.CreateDocument();

            compositeLink.PrintingSystemBase.Document.AutoFitToPagesWidth = 1;

            // Margins are set after CreateDocument because the page collection is filled only
            // then.
            SetMargins(ref compositeLink, 120);

            if (exportType == ExportToType.Pdf & feetToOnePage)
            {
                FitDocumentToOnePage(ref compositeLink);
            }

            return compositeLink;
        }

        public static void CreateGridControl(XtraTabPage tab, ref GridControl headerGrid, ref GridView headerGridView)
        {
            headerGrid = new GridControl();
            headerGridView = new GridView();


            headerGrid.Dock = DockStyle.Top;
            headerGrid.MainView = headerGridView;
            headerGrid.ViewCollection.AddRange(new BaseView[] {
				headerGridView});

            // The header shows data as text only: column headers, grid lines, indicator,
            // scrollbars, filter and group panels, and focus highlighting are switched off, and
            // editing is disabled.
            headerGridView.Appearance.GroupRow.ForeColor = Color.Black;
            headerGridView.Appearance.GroupRow.Options.UseForeColor = true;
            headerGridView.Appearance.GroupRow.Options.UseTextOptions = true;
            headerGridView.Appearance.GroupRow.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            headerGridView.AppearancePrint.GroupRow.BackColor = Color.White;
            headerGridView.AppearancePrint.GroupRow.ForeColor = Color.Black;
            headerGridView.AppearancePrint.GroupRow.Options.UseBackColor = true;
            headerGridView.AppearancePrint.GroupRow.Options.UseForeColor = true;
            headerGridView.AppearancePrint.GroupRow.Options.UseTextOptions = true;
            headerGridView.AppearancePrint.GroupRow.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            headerGridView.AppearancePrint.Lines.BackColor = Color.White;
            headerGridView.AppearancePrint.Lines.BackColor2 = Color.White;
            headerGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            headerGridView.GridControl = headerGrid;
            headerGridView.GroupFormat = "[#image]{1} {2}";
            headerGridView.HorzScrollVisibility = ScrollVisibility.Never;
            headerGridView.OptionsBehavior.AutoExpandAllGroups = true;
            headerGridView.OptionsBehavior.Editable = false;
            headerGridView.OptionsView.ShowGroupedColumns = true;
            headerGridView.OptionsPrint.AutoWidth = true;
            headerGridView.OptionsPrint.PrintGroupFooter = false;
            headerGridView.OptionsPrint.PrintHeader = false;
            headerGridView.OptionsPrint.UsePrintStyles = true;
            headerGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            headerGridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            headerGridView.OptionsView.ColumnAutoWidth = true;
            headerGridView.OptionsView.ShowColumnHeaders = false;
            headerGridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            headerGridView.OptionsView.ShowGroupExpandCollapseButtons = false;
            headerGridView.OptionsView.ShowGroupPanel = false;
            headerGridView.OptionsView.ShowHorzLines = false;
            headerGridView.OptionsView.ShowIndicator = false;
            headerGridView.OptionsView.ShowVertLines = false;
            headerGridView.PaintStyleName = "UltraFlat";
            headerGridView.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.None;
            headerGridView.VertScrollVisibility = ScrollVisibility.Never;

            // The printed group row uses the tab font, one point larger and bold; on screen it is
            // two points larger.
            headerGridView.AppearancePrint.GroupRow.Font = new Font(tab.Font.FontFamily, tab.Font.Size + 1, FontStyle.Bold);

            headerGridView.PaintAppearance.GroupRow.BackColor = headerGridView.Appearance.GroupRow.BackColor = tab.BackColor;
            headerGridView.PaintAppearance.GroupRow.TextOptions.HAlignment = headerGridView.Appearance.GroupRow.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            headerGridView.PaintAppearance.GroupRow.Font = headerGridView.Appearance.GroupRow.Font = new Font(tab.Font.FontFamily, tab.Font.Size + 2, FontStyle.Bold);
            headerGridView.PaintAppearance.GroupRow.ForeColor = headerGridView.Appearance.GroupRow.ForeColor = Color.Black;

            // ReSharper disable ConditionIsAlwaysTrueOrFalse
            // ReSharper disable UseNullPropagation
            if (tab.Parent != null && tab.Parent.Parent != null)
            {
                headerGridView.Appearance.Empty.BackColor = tab.Parent.Parent.BackColor;
                headerGridView.Appearance.Row.BackColor = tab.Parent.Parent.BackColor;
            }
            // ReSharper restore ConditionIsAlwaysTrueOrFalse
            // ReSharper restore UseNullPropagation
            headerGridView.PaintAppearance.GroupRow.BackColor = headerGridView.Appearance.GroupRow.BackColor = tab.BackColor;
            headerGridView.PaintAppearance.GroupRow.TextOptions.HAlignment = headerGridView.Appearance.GroupRow.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            headerGridView.PaintAppearance.GroupRow.Font = headerGridView.Appearance.GroupRow.Font = new Font(tab.Font.FontFamily, tab.Font.Size + 2, FontStyle.Bold);
            headerGridView.PaintAppearance.GroupRow.ForeColor = headerGridView.Appearance.GroupRow.ForeColor = Color.Black;

            tab.Controls.Add(headerGrid);
        }

        public static void CreateSettingSection(XtraTabPage tab, SheetParamCollection SheetSettings, ref GridControl headerGrid, ref GridView headerGridView)
        {
            // Only parameters with a display name appear in the header.
            var dispSettings = SheetSettings.FindAll((SheetParam p) => !string.IsNullOrEmpty(p.DisplayParamName));

            // The grid is created on the first call only; later calls rebind the existing grid to
            // a new table.
            if (headerGrid == null)
            {
                CreateGridControl(tab, ref headerGrid, ref headerGridView);
            }

            var ds = new System.Data.DataTable();
            var table_columns = new List<object>();
            // Without display parameters the table still needs one column for the main header.
            if (dispSettings.Count <= 0)
            {
                ds.Columns.Add("");
                table_columns.Add("");
            }
            // Each parameter takes three columns: a narrow spacer, its name and its value. Columns
            // added with an empty name get default names such as Column1, so the names do not
            // clash.
            for (int i = 0; i < (dispSettings.Count * 3); i++)
            {
                ds.Columns.Add("");
                table_columns.Add("");
            }
            ds.Rows.Add(table_columns.ToArray());
            // Column 0 holds the main header and also serves as the first spacer. With two
            // parameters the row reads: header, name 1, value 1, blank, name 2, value 2.
            ds.Rows[0][0] = SheetSettings.MainHeader;

            for (int i = 0; i < dispSettings.Count; i++)
            {
                ds.Rows[0][(i * 3) + 1] = dispSettings[i].DisplayParamName;
                ds.Rows[0][(i * 3) + 2] = dispSettings[i].DisplayValue;
            }

            headerGrid.DataSource = ds;
            // Height is 19 pixels per row, so 19 for this single row, plus 20 for the group row
            // when a main header is present.
            headerGrid.Height = ds.Rows.Count * 19;

            if (!string.IsNullOrEmpty(SheetSettings.MainHeader))
            {
                // The view creates its columns from the table when the data source is assigned.
                // Hiding and grouping column 0 moves the main header into a group row, which stays
                // open because groups auto-expand.
                headerGridView.Columns[0].Visible = false;
                headerGridView.Columns[0].Group();
                headerGrid.Height += 20;
            }

            // Starting at 1 and stepping by 3 visits every name column. The column before it (the
            // header or a spacer) is held to 10-15 pixels, and the name is bold and right-aligned.
            // With six columns i takes 1 and 4; with one column the loop does not run.
            for (int i = 1; i < headerGridView.Columns.Count - 1; i += 3)
            {
                headerGridView.Columns[i - 1].MinWidth = 10;
                headerGridView.Columns[i - 1].Width = 10;
                headerGridView.Columns[i - 1].MaxWidth = 15;
                headerGridView.Columns[i].AppearanceCell.Font = new Font(tab.Font.FontFamily, tab.Font.Size, FontStyle.Bold);
                headerGridView.Columns[i].AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            }

            // On screen the columns are sized to their content; in print they stretch to the page
            // width.
            headerGridView.OptionsView.ColumnAutoWidth = false;
            headerGridView.OptionsPrint.AutoWidth = true;
            headerGridView.BestFitColumns();
        }

        internal static void FitDocumentToOnePage(ref CompositeLink compositeLink)
        {
            // Starts from full scale; the loops rely on PageCount reflecting each new ScaleFactor.
            compositeLink.PrintingSystem.Document.ScaleFactor = 1;
            while (compositeLink.PrintingSystem.Document.PageCount > 2)
            {
                // Coarse shrink until at most two pages remain: 9 pages give a multiplier of 1/(3
                // - 0.4) ≈ 0.385, and 4 pages give 1/1.6 = 0.625.
                double factorDecremetor = 1 / (Math.Sqrt(compositeLink.PrintingSystem.Document.PageCount) - 0.4);
                if (factorDecremetor >= 1) { break; } // prenent endless illoop in near 1 page
                compositeLink.PrintingSystem.Document.ScaleFactor = (float)(compositeLink.PrintingSystem.Document.ScaleFactor * factorDecremetor);
            }
            // If the coarse step left a single page, the scale grows by 0.1 until the content
            // spills onto a second page, so the next loop can find a tight fit.
            while (compositeLink.PrintingSystem.Document.PageCount <= 1)
            {
                compositeLink.PrintingSystem.Document.ScaleFactor = compositeLink.PrintingSystem.Document.ScaleFactor + 0.1F;
            }
            // The fine shrink in 0.01 steps stops at the first scale that fits on one page, close
            // to the largest such scale.
            while (compositeLink.PrintingSystem.Document.PageCount > 1)
            {
                compositeLink.PrintingSystem.Document.ScaleFactor = compositeLink.PrintingSystem.Document.ScaleFactor - 0.01F;
            }
        }

        internal static void ExportFormat(ref CompositeLink compositeLink)
        {
            if (compositeLink == null || compositeLink.Links == null)
                return;
            // Each link is bound to the composite's printing system and A4 landscape paper, then
            // built. Component links take PrintingSystem and other links take PrintingSystemBase.
            for (int i = 0; i < compositeLink.Links.Count; i++)
            {
                var pCmpLink = compositeLink.Links[i] as PrintableComponentLink;
                if (pCmpLink != null)
                {
                    pCmpLink.PrintingSystem = compositeLink.PrintingSystem;
                    pCmpLink.PaperKind = PaperKind.A4Rotated;
                    pCmpLink.CreateDocument();
                }
                else
                {
                    var eachCmpLink = compositeLink.Links[i];
                    if (eachCmpLink != null)
                    {
                        eachCmpLink.PrintingSystemBase = compositeLink.PrintingSystem;
                        eachCmpLink.PaperKind = PaperKind.A4Rotated;
                        eachCmpLink.CreateDocument();
                    }
                }
            }

        }

        /// <summary>
        /// Remove unsupported for windows file and directory name characters
        /// </summary>
        internal static string RemoveSpecialCharacters(string source)
        {
            // The characters \ / : * ? " < > | and & become spaces, apostrophes are dropped, and
            // outer spaces are trimmed. Inner runs of spaces remain, so "Sales: Q1/Q2" gives
            // "Sales  Q1 Q2".
            return
                source.Replace("\\", " ").Replace("/", " ").Replace(":", " ").Replace("*", " ").Replace("?", " ").Replace("\"", " ").
                    Replace(">", " ").Replace("<", " ").Replace("|", " ").Replace("&", " ").Replace("'", "").Trim(new[] { ' ' });
        }

        public static void SetMargins(ref CompositeLink compositeLink, int marginOffset)
        {
            // Every page gets the same value on all four sides; PrepareCompositeLink passes 120.
            foreach (var p in compositeLink.PrintingSystemBase.Pages)
            {
                p.MarginsF.Left =
                    p.MarginsF.Right =
                    p.MarginsF.Top =
                    p.MarginsF.Bottom = marginOffset;
            }
        }
    }
}
