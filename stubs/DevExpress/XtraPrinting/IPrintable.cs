// Stands in for DevExpress.XtraPrinting.IPrintable: a control that a link can print or export.
using System.Collections.Generic;
using System.ComponentModel;

namespace DevExpress.XtraPrinting
{
    public partial interface IPrintable : IComponent
    {
        /// <summary>The rows of text that the control prints, header first.</summary>
        IEnumerable<string[]> GetPrintRows();
    }
}
