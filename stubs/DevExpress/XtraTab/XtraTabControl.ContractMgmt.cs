// Stands in for DevExpress.XtraTab.XtraTabControl's close button: a middle click on a page header raises CloseButtonClick.
using System;
using System.Windows.Forms;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    public partial class XtraTabControl
    {
        public event EventHandler CloseButtonClick;

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Middle) return;
            for (int i = 0; i < TabCount; i++)
                if (GetTabRect(i).Contains(e.Location))
                    CloseButtonClick?.Invoke(this, new ClosePageButtonEventArgs(base.TabPages[i] as XtraTabPage));
        }
    }
}
