// Stands in for DevExpress.XtraPrinting.PrintingSystemBase: page settings and the preview window.
using DevExpress.XtraPrinting.Preview;

namespace DevExpress.XtraPrinting
{
    public partial class PrintingSystemBase
    {
        private PrintPreviewFormEx previewFormEx;

        public XtraPageSettings PageSettings { get; } = new XtraPageSettings();

        public PrintPreviewFormEx PreviewFormEx
        {
            get { return previewFormEx == null || previewFormEx.IsDisposed ? (previewFormEx = new PrintPreviewFormEx(this)) : previewFormEx; }
        }
    }
}
