/*
 * Renders the link's document, exports it as plain text through a temporary file and shows that
 * text read-only in a window.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;

namespace Ixvonex.Reports.BaseReportControl.PrintPreview
{
    /// <summary>
    /// Shows the rows of a prepared print document before printing.
    /// </summary>
    public class PrintPreviewForm : XtraForm
    {
        public PrintPreviewForm(LinkBase link)
        {
            Text = Resource.Print;
            Width = 900;
            Height = 600;
            // The document must exist before ExportToText, which writes out the printing system's
            // pages.
            link.CreateDocument();
            var text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, WordWrap = false };
            string path = System.IO.Path.GetTempFileName();
            link.PrintingSystemBase.ExportToText(path);
            text.Text = System.IO.File.ReadAllText(path);
            // GetTempFileName creates an empty file that the export overwrites; it is deleted once
            // its text is in the box.
            System.IO.File.Delete(path);
            Controls.Add(text);
        }
    }
}
