// Stands in for DevExpress.XtraPrinting.XtraPageSettings: the paper (A4, portrait unless landscape) and margins, in hundredths of an inch.
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    public partial class XtraPageSettings
    {
        public bool Landscape { get; set; }
        public Size PaperSize { get { return Landscape ? new Size(1169, 827) : new Size(827, 1169); } }
        public MarginsF Margins { get; set; } = new MarginsF { Left = 100, Right = 100, Top = 100, Bottom = 100 };

        /// <summary>The page less its margins, at 96 pixels an inch.</summary>
        public SizeF UsablePageSizeInPixels
        {
            get
            {
                Size paper = PaperSize;
                return new SizeF((paper.Width - Margins.Left - Margins.Right) * 0.96f, (paper.Height - Margins.Top - Margins.Bottom) * 0.96f);
            }
        }
    }
}
