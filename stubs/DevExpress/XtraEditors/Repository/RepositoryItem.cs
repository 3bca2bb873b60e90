// Stands in for DevExpress.XtraEditors.Repository.RepositoryItem: an in-place editor's settings.
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool UseParentBackground { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public event ChangingEventHandler EditValueChanging;

        /// <summary>Asks the handlers whether the value may change; false when one cancels.</summary>
        public bool RaiseEditValueChanging(object oldValue, object newValue)
        {
            var e = new ChangingEventArgs(oldValue, newValue);
            EditValueChanging?.Invoke(this, e);
            return !e.Cancel;
        }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
