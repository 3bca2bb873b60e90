// Stands in for DevExpress.XtraPivotGrid.PivotGridFieldCollection: a pivot grid's fields, in order.
using System.Collections.ObjectModel;

namespace DevExpress.XtraPivotGrid
{
    public partial class PivotGridFieldCollection : Collection<PivotGridField>
    {
        private readonly PivotGridControl owner;

        internal PivotGridFieldCollection(PivotGridControl owner) { this.owner = owner; }

        public PivotGridField this[string fieldName] { get { foreach (var f in this) if (f.FieldName == fieldName) return f; return null; } }

        public void AddRange(params PivotGridField[] fields) { foreach (var f in fields) Add(f); }

        protected override void InsertItem(int index, PivotGridField item)
        {
            item.PivotGrid = owner;
            base.InsertItem(index, item);
            owner.RefreshData();
        }
    }
}
