// Stands in for DevExpress.XtraGrid.Views.BandedGrid.GridBandColumnCollection: the columns placed in one band, in order.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public partial class GridBandColumnCollection : IEnumerable
    {
        private readonly List<BandedGridColumn> list = new List<BandedGridColumn>();

        public GridBandColumnCollection(GridBand band) { Band = band; }

        public GridBand Band { get; private set; }
        public int Count { get { return list.Count; } }
        public BandedGridColumn this[int index] { get { return list[index]; } }

        public void Add(BandedGridColumn column) { Insert(list.Count, column); }

        public void Insert(int index, BandedGridColumn column)
        {
            if (column.OwnerBand != null) column.OwnerBand.Columns.list.Remove(column);
            if (index > list.Count) index = list.Count;
            list.Insert(index, column);
            column.SetOwnerBand(Band);
            var view = Band.View;
            if (view != null && !view.Columns.Contains(column)) view.Columns.Add(column);
            view?.LayoutChanged();
        }

        public void Remove(BandedGridColumn column)
        {
            if (list.Remove(column)) column.SetOwnerBand(null);
        }

        public void Clear()
        {
            foreach (var column in list.ToArray()) Remove(column);
        }

        public int IndexOf(BandedGridColumn column) { return list.IndexOf(column); }
        public bool Contains(BandedGridColumn column) { return list.Contains(column); }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }
}
