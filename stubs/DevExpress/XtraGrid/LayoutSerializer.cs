// Stands in for the layout serializer behind DevExpress.XtraGrid views' SaveLayoutToStream/RestoreLayoutFromStream: stores columns and bands as XML.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DevExpress.Utils.Serializing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Layout format: &lt;layout&gt; holding &lt;band&gt; elements (nested bands, and the &lt;column&gt; elements placed in
    /// them) and &lt;column&gt; elements of columns in no band. Each element carries the [XtraSerializableProperty]
    /// properties of its object as attributes; object-valued ones become child elements named after the property.
    /// </summary>
    internal static partial class LayoutSerializer
    {
        /// <summary>
        /// Writes this stub's own XML of layout, band and column elements; the layout XML that
        /// DevExpress saves has a different structure.
        /// </summary>
        internal static void Save(ColumnView view, Stream stream)
        {
            var root = new XElement("layout");
            var banded = view as BandedGridView;
            if (banded != null)
                foreach (GridBand band in banded.Bands) root.Add(SaveBand(band));
            foreach (GridColumn column in view.Columns)
                if (!(column is BandedGridColumn) || ((BandedGridColumn)column).OwnerBand == null) root.Add(Write(new XElement("column"), column));
            var writer = new StreamWriter(stream);
            writer.Write(root.ToString());
            writer.Flush();
        }

        private static XElement SaveBand(GridBand band)
        {
            var element = Write(new XElement("band"), band);
            if (band.HasChildren)
                foreach (GridBand child in band.Children) element.Add(SaveBand(child));
            foreach (BandedGridColumn column in band.Columns) element.Add(Write(new XElement("column"), column));
            return element;
        }

        private static XElement Write(XElement element, object value)
        {
            foreach (var property in Serializable(value.GetType()))
            {
                object v = property.GetValue(value, null);
                if (v == null) continue;
                if (IsSimple(property.PropertyType)) element.SetAttributeValue(property.Name, TypeDescriptor.GetConverter(property.PropertyType).ConvertToInvariantString(v));
                else element.Add(Write(new XElement(property.Name), v));
            }
            return element;
        }

        internal static void Restore(ColumnView view, Stream stream)
        {
            var root = XDocument.Load(new StreamReader(stream)).Root;
            if (root == null) return;
            view.BeginUpdate();
            try
            {
                var banded = view as BandedGridView;
                foreach (var element in root.Elements())
                {
                    if (element.Name == "band" && banded != null) RestoreBand(banded, banded.Bands, element);
                    else if (element.Name == "column") RestoreColumn(view, element);
                }
            }
            finally { view.EndUpdate(); }
        }

        private static void RestoreBand(BandedGridView view, GridBandCollection collection, XElement element)
        {
            string name = (string)element.Attribute("Name");
            GridBand band = string.IsNullOrEmpty(name) ? null : FindBand(view.Bands, name);
            if (band == null)
            {
                band = collection.CreateBand();
                collection.Add(band);
            }
            Read(element, band);
            foreach (var child in element.Elements())
            {
                if (child.Name == "band") RestoreBand(view, band.Children, child);
                else if (child.Name == "column") band.Columns.Add((BandedGridColumn)RestoreColumn(view, child));
            }
        }

        private static GridBand FindBand(GridBandCollection bands, string name)
        {
            foreach (GridBand band in bands)
            {
                if (band.Name == name) return band;
                var found = band.HasChildren ? FindBand(band.Children, name) : null;
                if (found != null) return found;
            }
            return null;
        }

        private static GridColumn RestoreColumn(ColumnView view, XElement element)
        {
            string name = (string)element.Attribute("Name"), field = (string)element.Attribute("FieldName");
            GridColumn column = (!string.IsNullOrEmpty(name) ? view.Columns.ColumnByName(name) : null)
                ?? (!string.IsNullOrEmpty(field) ? view.Columns.ColumnByFieldName(field) : null);
            if (column == null)
            {
                column = view.Columns.CreateColumn();
                view.Columns.Add(column);
            }
            Read(element, column);
            return column;
        }

        private static void Read(XElement element, object target)
        {
            foreach (var property in Serializable(target.GetType()))
            {
                if (IsSimple(property.PropertyType))
                {
                    var attribute = element.Attribute(property.Name);
                    if (attribute != null && property.CanWrite)
                        property.SetValue(target, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(attribute.Value), null);
                }
                else
                {
                    var child = element.Element(property.Name);
                    object value = property.GetValue(target, null);
                    if (child != null && value != null) Read(child, value);
                }
            }
        }

        private static PropertyInfo[] Serializable(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && p.IsDefined(typeof(XtraSerializablePropertyAttribute), true))
                .GroupBy(p => p.Name).Select(g => g.First()).ToArray();
        }

        private static bool IsSimple(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(Guid) || type == typeof(DateTime);
        }
    }
}
