// Stands in for DevExpress.XtraTab.ViewInfo.ClosePageButtonEventArgs: the page whose close button was clicked.
using System;

namespace DevExpress.XtraTab.ViewInfo
{
    public partial class ClosePageButtonEventArgs : EventArgs
    {
        public ClosePageButtonEventArgs(XtraTabPage page) { Page = page; }

        public XtraTabPage Page { get; private set; }
    }
}
