// Stands in for DevExpress.XtraPrinting.Preview.PrintPreviewFormEx: a window showing the printing system's document as text.
using System.IO;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Preview
{
    public partial class PrintPreviewFormEx : Form
    {
        private readonly TextBox text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, WordWrap = false };
        private readonly PrintingSystemBase printingSystem;

        public PrintPreviewFormEx(PrintingSystemBase printingSystem)
        {
            this.printingSystem = printingSystem;
            Text = "Preview";
            Width = 900;
            Height = 600;
            Controls.Add(text);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            // Shows the document's text export, not rendered pages as the DevExpress preview does.
            string path = Path.GetTempFileName();
            printingSystem.ExportToText(path);
            text.Text = File.ReadAllText(path);
            File.Delete(path);
            base.OnLoad(e);
        }
    }
}
