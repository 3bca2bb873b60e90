// Stands in for DevExpress.XtraTab.XtraTabPage: whether the page scrolls to a control that gets the focus.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public partial class XtraTabPage
    {
        public bool AlwaysScrollActiveControlIntoView { get; set; } = true;

        protected override Point ScrollToControl(Control activeControl)
        {
            return AlwaysScrollActiveControlIntoView ? base.ScrollToControl(activeControl) : DisplayRectangle.Location;
        }
    }
}
