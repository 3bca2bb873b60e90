// Stands in for DevExpress.XtraEditors.Controls.ChangingEventArgs: an editor value about to change, cancellable.
using System.ComponentModel;

namespace DevExpress.XtraEditors.Controls
{
    public partial class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; private set; }
        public object NewValue { get; set; }
    }
}
