// Stands in for DevExpress.XtraPrinting.Document: the rows a printing system holds, laid out on pages.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraPrinting
{
    public partial class Document
    {
        private const int RowsPerPageAtFullScale = 50;
        private float scaleFactor = 1;

        internal List<string[]> Rows { get; } = new List<string[]>();
        internal List<Page> Pages { get; } = new List<Page>();

        public int AutoFitToPagesWidth { get; set; }

        public float ScaleFactor
        {
            get { return scaleFactor; }
            set { scaleFactor = Math.Max(value, 0.01f); Paginate(); }
        }

        /// <summary>Pages needed for the rows at the current scale: a smaller scale fits more rows on a page.</summary>
        public int PageCount
        {
            get
            {
                int perPage = Math.Max(1, (int)(RowsPerPageAtFullScale / scaleFactor));
                return Math.Max(1, (Rows.Count + perPage - 1) / perPage);
            }
        }

        internal void SetRows(IEnumerable<string[]> rows)
        {
            Rows.Clear();
            Rows.AddRange(rows);
            Paginate();
        }

        private void Paginate()
        {
            while (Pages.Count < PageCount) Pages.Add(new Page());
            while (Pages.Count > PageCount) Pages.RemoveAt(Pages.Count - 1);
        }
    }
}
