// Stands in for DevExpress.XtraPrinting.LinkBase: builds its rows into a printing system's document, shown as text in its preview.
using System.Collections.Generic;
using System.Drawing.Printing;

namespace DevExpress.XtraPrinting
{
    public partial class LinkBase
    {
        public LinkBase() { }
        public LinkBase(PrintingSystemBase printingSystem) { PrintingSystemBase = printingSystem; }

        public PrintingSystemBase PrintingSystemBase { get; set; }
        public PrintingSystem PrintingSystem { get { return PrintingSystemBase as PrintingSystem; } set { PrintingSystemBase = value; } }
        /// <summary>
        /// Kept but never used by the exports here.
        /// </summary>
        public PaperKind PaperKind { get; set; }
        public bool Landscape { get; set; }

        internal virtual IEnumerable<string[]> GetRows() { yield break; }

        public virtual void CreateDocument()
        {
            if (PrintingSystemBase == null) PrintingSystemBase = new PrintingSystem();
            PrintingSystemBase.Document.SetRows(GetRows());
        }

        public void CreateDocument(PrintingSystemBase printingSystem)
        {
            PrintingSystemBase = printingSystem;
            CreateDocument();
        }

        /// <summary>
        /// Only builds the document; nothing is sent to a printer, unlike DevExpress.
        /// </summary>
        public void Print() { CreateDocument(); }
        public void ShowPreview() { CreateDocument(); PrintingSystemBase.PreviewFormEx.Show(); }
        public void ShowPreviewDialog() { CreateDocument(); PrintingSystemBase.PreviewFormEx.ShowDialog(); }
    }
}
