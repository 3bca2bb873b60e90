// Stands in for DevExpress.XtraPrintingLinks.RichTextBoxLink: prints a rich text box's text, one row per line.
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraPrintingLinks
{
    public partial class RichTextBoxLink : LinkBase
    {
        public RichTextBox RichTextBox { get; set; }

        internal override IEnumerable<string[]> GetRows()
        {
            if (RichTextBox == null) yield break;
            foreach (var line in RichTextBox.Text.Split('\n')) yield return new[] { line.TrimEnd('\r') };
        }
    }
}
