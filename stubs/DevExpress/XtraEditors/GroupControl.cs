// Stands in for DevExpress.XtraEditors.GroupControl, built on GroupBox.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public partial class GroupControl : GroupBox, ISupportInitialize
    {
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public bool AlwaysScrollActiveControlIntoView { get; set; }
        /// <summary>
        /// Empty here; DevExpress defers updates until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }
}
