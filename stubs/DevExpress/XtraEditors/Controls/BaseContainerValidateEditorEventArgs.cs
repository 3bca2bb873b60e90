// Stands in for DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs: validation of an edited cell value.
using System;

namespace DevExpress.XtraEditors.Controls
{
    public partial class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; } = string.Empty;
    }
}
