// Stands in for DevExpress.XtraGrid.Columns.OptionsColumn: editing and caption options of a column.
using DevExpress.Utils.Serializing;

namespace DevExpress.XtraGrid.Columns
{
    public partial class OptionsColumn
    {
        [XtraSerializableProperty] public bool AllowEdit { get; set; } = true;
        [XtraSerializableProperty] public bool ReadOnly { get; set; }
        [XtraSerializableProperty] public bool ShowCaption { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;

        /// <summary>
        /// Only these four options are copied here; DevExpress copies every column option,
        /// AllowMerge and AllowGroup included.
        /// </summary>
        public void Assign(OptionsColumn source)
        {
            AllowEdit = source.AllowEdit; ReadOnly = source.ReadOnly; ShowCaption = source.ShowCaption;
            ShowInCustomizationForm = source.ShowInCustomizationForm;
        }
    }
}
