// Stands in for DevExpress.XtraPrinting.PrintableComponentLink: prints a control's rows, after an optional report header.
using System.Collections.Generic;

namespace DevExpress.XtraPrinting
{
    public partial class PrintableComponentLink : LinkBase
    {
        public PrintableComponentLink() { }
        public PrintableComponentLink(PrintingSystemBase printingSystem) : base(printingSystem) { }

        public IPrintable Component { get; set; }
        public event CreateAreaEventHandler CreateReportHeaderArea;

        internal override IEnumerable<string[]> GetRows()
        {
            if (CreateReportHeaderArea != null)
            {
                var e = new CreateAreaEventArgs(new BrickGraphics());
                CreateReportHeaderArea(this, e);
                // All the header's texts become one row, not a drawn header area as in DevExpress.
                if (e.Graph.Texts.Count > 0) yield return e.Graph.Texts.ToArray();
            }
            if (Component == null) yield break;
            foreach (var row in Component.GetPrintRows()) yield return row;
        }
    }
}
