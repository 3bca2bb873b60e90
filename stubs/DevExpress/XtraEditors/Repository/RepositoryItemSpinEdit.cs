// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit: a numeric editor with limits.
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public MaskProperties Mask { get; } = new MaskProperties();
    }
}
