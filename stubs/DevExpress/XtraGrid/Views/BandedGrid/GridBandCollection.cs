// Stands in for DevExpress.XtraGrid.Views.BandedGrid.GridBandCollection: the bands of a view or the child bands of a band.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public partial class GridBandCollection : IEnumerable
    {
        private readonly List<GridBand> list = new List<GridBand>();
        private readonly BandedGridView view;

        public GridBandCollection(BandedGridView view, GridBand ownerBand) { this.view = view; OwnerBand = ownerBand; }

        public GridBand OwnerBand { get; internal set; }
        public BandedGridView View { get { return view ?? (OwnerBand == null ? null : OwnerBand.View); } }
        public int Count { get { return list.Count; } }
        public GridBand this[int index] { get { return list[index]; } }
        public GridBand this[string name] { get { return list.Find(b => b.Name == name); } }

        public virtual GridBand CreateBand() { return new GridBand(); }

        public GridBand AddBand(string caption)
        {
            var band = CreateBand();
            band.Caption = caption;
            Add(band);
            return band;
        }

        public GridBand Add(GridBand band) { Insert(list.Count, band); return band; }

        public void AddRange(GridBand[] bands)
        {
            foreach (var band in bands) Add(band);
        }

        public void Insert(int index, GridBand band)
        {
            if (band.Collection != null) band.Collection.list.Remove(band);
            if (index < 0) index = 0;
            if (index > list.Count) index = list.Count;
            list.Insert(index, band);
            band.Collection = this;
            var v = View;
            if (v != null)
                foreach (BandedGridColumn column in band.Columns)
                    if (!v.Columns.Contains(column)) v.Columns.Add(column);
            v?.LayoutChanged();
        }

        public void Remove(GridBand band)
        {
            if (list.Remove(band)) band.Collection = null;
            View?.LayoutChanged();
        }

        public void Clear()
        {
            foreach (var band in list.ToArray()) Remove(band);
        }

        public int IndexOf(GridBand band) { return list.IndexOf(band); }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }
}
