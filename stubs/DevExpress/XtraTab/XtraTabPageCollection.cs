// Stands in for DevExpress.XtraTab.XtraTabPageCollection: the pages of an XtraTabControl, in order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraTab
{
    public partial class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        private readonly XtraTabControl owner;

        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }

        public int Count { get { return owner.BasePages.Count; } }
        public XtraTabPage this[int index] { get { return (XtraTabPage)owner.BasePages[index]; } }

        public XtraTabPage Add() { var page = new XtraTabPage(); Add(page); return page; }
        public XtraTabPage Add(string text) { var page = new XtraTabPage { Text = text }; Add(page); return page; }
        public void Add(XtraTabPage page) { owner.BasePages.Add(page); }
        public void AddRange(XtraTabPage[] pages) { foreach (var page in pages) Add(page); }
        public void Insert(int index, XtraTabPage page) { owner.BasePages.Insert(index, page); }
        public void Remove(XtraTabPage page)
        {
            // Focus leaves the page first: Mono's TabControl otherwise moves it to itself with a stale selected index.
            if (page.ContainsFocus) owner.Focus();
            owner.BasePages.Remove(page);
        }
        public void RemoveAt(int index) { owner.BasePages.RemoveAt(index); }
        public void Clear() { owner.BasePages.Clear(); }
        public bool Contains(XtraTabPage page) { return page != null && owner.BasePages.Contains(page); }
        public int IndexOf(XtraTabPage page) { return owner.BasePages.IndexOf(page); }

        /// <summary>Moves the page to the given position.</summary>
        public void Move(int newPosition, XtraTabPage page)
        {
            if (IndexOf(page) == newPosition) return;
            var selected = owner.SelectedTab;
            owner.BasePages.Remove(page);
            owner.BasePages.Insert(newPosition, page);
            if (selected != null && owner.BasePages.Contains(selected)) owner.SelectedTab = selected;
        }

        public IEnumerator<XtraTabPage> GetEnumerator() { return owner.BasePages.Cast<XtraTabPage>().ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
