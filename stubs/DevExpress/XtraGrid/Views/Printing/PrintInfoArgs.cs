// Stands in for DevExpress.XtraGrid.Views.Printing.PrintInfoArgs: what a view's print info is built from.
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Printing
{
    public partial class PrintInfoArgs
    {
        public PrintInfoArgs(BaseView view) { View = view; }
        public BaseView View { get; private set; }
    }
}
