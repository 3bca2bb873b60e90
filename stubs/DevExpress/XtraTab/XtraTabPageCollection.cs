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
            int index = IndexOf(page);
            if (index < 0) return;
            // Mono's TabControl keeps its selected index while the page goes and focus leaves it, and reads
            // that page when it gets focus: first select a page before this one (or none), which stays valid.
            var selected = owner.SelectedTabPage;
            if (owner.SelectedIndex >= index) owner.SelectedIndex = index - 1;
            if (page.ContainsFocus) owner.Focus();
            owner.BasePages.Remove(page);
            if (selected != null && selected != page) owner.SelectedTabPage = selected;
            else if (owner.SelectedIndex < 0 && Count > 0) owner.SelectedIndex = 0;
        }
        public void RemoveAt(int index) { Remove(this[index]); }
        public void Clear() { while (Count > 0) Remove(this[Count - 1]); }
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
