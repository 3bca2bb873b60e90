// Stands in for DevExpress.XtraTreeList.Columns.TreeListColumnCollection.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraTreeList.Columns
{
    public partial class TreeListColumnCollection : IEnumerable
    {
        private readonly List<TreeListColumn> list = new List<TreeListColumn>();
        private readonly TreeList treeList;

        internal TreeListColumnCollection(TreeList treeList) { this.treeList = treeList; }

        public int Count { get { return list.Count; } }
        public TreeListColumn this[int index] { get { return list[index]; } }
        public TreeListColumn this[string fieldName] { get { return ColumnByFieldName(fieldName); } }

        public TreeListColumn Add() { var column = new TreeListColumn(); Add(column); return column; }
        public void Add(TreeListColumn column) { column.TreeList = treeList; list.Add(column); }
        public void AddRange(TreeListColumn[] columns) { foreach (var column in columns) Add(column); }
        public TreeListColumn AddField(string fieldName) { var column = new TreeListColumn { FieldName = fieldName, Caption = fieldName }; Add(column); return column; }
        public void Clear() { list.Clear(); }
        public int IndexOf(TreeListColumn column) { return list.IndexOf(column); }
        public TreeListColumn ColumnByFieldName(string fieldName) { return list.Find(c => c.FieldName == fieldName); }
        public TreeListColumn ColumnByName(string name) { return list.Find(c => c.Name == name); }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }
}
