/*
 * Holds a grid of rate cells with a column list, builds it from XML, and feeds it to a DevExpress
 * banded grid view or to a DataTable. LoadXML reads every row element, takes the first row as the
 * header that defines Columns, and keeps the rest as data rows. PrepareBandedGridView lays out
 * bands and columns and attaches a non-negative spin editor to columns where some cell is
 * editable, while Table supplies the row values by column name. Add merges another container of
 * the same shape row by row, and GetChanges serializes the edited cells back to XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Controls;

namespace Ixvonex.Reports.BaseReportControl.CommonControls.TreeRates.DataStorage
{
    /// <summary>
    /// Rows and columns are kept in parallel: the cell at index i of each row belongs to
    /// Columns[i], which the view, the table and the editability check all rely on.
    /// </summary>
    class RatesContainer
    {
        private List<RatesColumn> columns = new List<RatesColumn>();
        private List<RatesRow> rows = new List<RatesRow>();

        public List<RatesColumn> Columns
        {
            get { return columns; }
            set { columns = value; }
        }

        public List<RatesRow> Rows
        {
            get { return rows; }
            set { rows = value; }
        }

        /// <summary>
        /// Returns null unless IsValid holds; otherwise builds a new table with one column per
        /// RatesColumn, named by DataTableName, and one row per RatesRow holding the cells' Value
        /// objects in column order.
        /// </summary>
        public DataTable Table
        {
            get
            {
                if (!IsValid) { return null; }
                DataTable result = new DataTable();
                columns.ForEach(column => result.Columns.Add(column.DataTableName));
                foreach (RatesRow row in rows)
                {
                    result.Rows.Add(row.Cells.ToArray().Select(d => d.Value).ToArray());
                }
                return result;
            }
        }

        /// <summary>
        /// True when every row has exactly as many cells as there are columns; with no rows it is
        /// true.
        /// </summary>
        private bool IsValid
        {
            get { return Rows.All(row => row.Cells.Count == Columns.Count); }
        }       

        /// <summary>
        /// Merges source into this container row by row; both must have the same column and row
        /// counts or an exception is thrown. A row with MaxLevelForSum of -1 always takes the
        /// source row, otherwise only while currentNodeLevel is at most that value, so with
        /// MaxLevelForSum 2 a node at level 3 leaves the row unchanged.
        /// </summary>
        public void Add(RatesContainer source, int currentNodeLevel)
        {
            if ((source.Columns.Count != Columns.Count) ||
                (source.Rows.Count != Rows.Count))
            {
                throw new Exception("Adding of RatesContainer with different num of rows is imposible");
            }
            for (Int32 i = 0; i < Rows.Count; i++)
            {
                RatesRow row = Rows[i];
                if ((row.MaxLevelForSum == -1) || (currentNodeLevel <= row.MaxLevelForSum))
                {
                    row.Add(source.Rows[i]);
                }
            }
        }

        /// <summary>
        /// Builds a new container whose row list holds clones made by RatesRow.Clone, while the
        /// column entries are added to the new list as they are.
        /// </summary>
        public RatesContainer Clone()
        {
            RatesContainer result = new RatesContainer();
            columns.ForEach(col => result.Columns.Add(col));
            rows.ForEach(row => result.Rows.Add(row.Clone()));
            return result;
        }

        /// <summary>
        /// Collects the changed non-summary cells of every row and returns them as XML text, or an
        /// empty string when nothing changed or serialization fails.
        /// </summary>
        public string GetChanges()
        {
            List<ChangedCell> changedCells = new List<ChangedCell>();
            foreach (RatesRow row in Rows)
            {
                changedCells.AddRange(row.ChangedCells);
            }
            if (changedCells.Count == 0)
            {
                return String.Empty;
            }
            try
            {
                // Mapping the empty prefix to the empty namespace keeps the serializer from
                // writing the xsi and xsd namespace declarations on the root element.
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("", "");
                XmlSerializer serializer = new XmlSerializer(typeof(List<ChangedCell>));
                StringWriter stringWriter = new StringWriter();
                // This writer skips the XML declaration, so the output starts directly with the
                // list element.
                XmlTextWriter writer = new XmlTextWriterFormattedNoDeclaration(stringWriter);
                serializer.Serialize(
                    writer,
                    changedCells,
                    ns);
                return stringWriter.ToString();
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Rebuilds the view's bands and columns from Columns; the view is left empty when the
        /// cells don't match the columns.
        /// </summary>
        public void PrepareBandedGridView(BandedGridView bgv)
        {
            // BeginUpdate paired with EndUpdate in the finally block keeps the view from redrawing
            // during the rebuild and releases the lock even on the early return.
            bgv.BeginUpdate();
            try
            {
                bgv.Columns.Clear();
                bgv.Bands.Clear();

                if (!IsValid)
                {
                    return;
                }

                GridBand lastBand = null;
                Int32 lastLeftCoord = 0;
                foreach (RatesColumn ratesCol in Columns)
                {
                    // Consecutive columns with the same BandName share one band; a band name that
                    // comes back after a different one starts a new band.
                    if ((lastBand == null) ||
                        (!lastBand.Caption.Equals(ratesCol.BandName)))
                    {
                        lastBand = new GridBand
                        {
                            Caption = ratesCol.BandName,
                        };

                        // A band is pinned to the left when its first column is one of the first
                        // three.
                        if (IsFixed(ratesCol))
                        {
                            lastBand.Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;
                        }

                        lastBand.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                        lastBand.AppearanceHeader.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
                        lastBand.AppearanceHeader.Options.UseTextOptions = true;
                        bgv.Bands.Add(lastBand);
                    }

                    BandedGridColumn col = new BandedGridColumn
                        {
                            FieldName = ratesCol.DataTableName, 
                            Caption = ratesCol.Name, 
                            Visible = true,
                        };
                    col.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                    col.AppearanceHeader.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
                    col.AppearanceHeader.Options.UseTextOptions = true;

                    // Each editable column gets its own spin editor, registered in the grid
                    // control's repository so that the column can use it.
                    if (IsEditableColumn(ratesCol))
                    {
                        RepositoryItemSpinEdit repositoryItemSpinEdit = new RepositoryItemSpinEdit
                            {
                                AutoHeight = false,
                            };
                        repositoryItemSpinEdit.Mask.EditMask = @"N3";
                        repositoryItemSpinEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                        repositoryItemSpinEdit.DisplayFormat.FormatString = @"N3";
                        repositoryItemSpinEdit.UseParentBackground = true;

                        // MinValue 0 and the EditValueChanging handler together keep negative
                        // values out of the cells.
                        repositoryItemSpinEdit.MinValue = 0;
                        repositoryItemSpinEdit.MaxValue = Decimal.MaxValue;

                        repositoryItemSpinEdit.EditValueChanging += repositoryItemSpinEdit_EditValueChanging;

                        bgv.GridControl.RepositoryItems.Add(repositoryItemSpinEdit);

                        col.ColumnEdit = repositoryItemSpinEdit;
                    }
                    bgv.Columns.Add(col);
                    lastBand.Columns.Add(col);

                    // Width is set after the column joins its band; the widths of the fixed
                    // columns add up to LeftCoord, for example 200 + 85 + 85 = 370.
                    col.Width = GetColumnWidth(ratesCol);
                    if (IsFixed(ratesCol))
                    {
                        lastLeftCoord += col.Width;
                    }
                }
                bgv.LeftCoord = lastLeftCoord;
            }
            finally
            {
                bgv.EndUpdate();
            }
        }

        /// <summary>
        /// The first column is 200 wide and every other column 85.
        /// </summary>
        private Int32 GetColumnWidth(RatesColumn column)
        {
            if (Columns.IndexOf(column) == 0) { return 200; }
            return 85;
        }

        /// <summary>
        /// A column counts as editable when the cell at its index is Editable in at least one row;
        /// with no rows it is not editable.
        /// </summary>
        private bool IsEditableColumn(RatesColumn column)
        {
            Int32 colIndex = Columns.IndexOf(column);
            return Rows.Any(row => row.Cells[colIndex].Editable);
        }

        /// <summary>
        /// Columns at index 0, 1 and 2 are fixed.
        /// </summary>
        private bool IsFixed(RatesColumn column)
        {
            return (Columns.IndexOf(column) < 3);
        }

        /// <summary>
        /// Reads each child of the document's first node as a row and each child of a row as a
        /// cell. The first row must exist and acts as the header: its cell values and PlanOrFact
        /// attributes produce Columns, and then it is removed from the rows.
        /// </summary>
        public static RatesContainer LoadXML(XmlDocument doc)
        {
            RatesContainer result = new RatesContainer();

            foreach (XmlNode dr in doc.ChildNodes[0].ChildNodes)
            {
                RatesRow row = new RatesRow();
                XmlNode attr = dr.Attributes.GetNamedItem("id");
                if (attr != null)
                {
                    // Rows without an id attribute keep ID 0; a non-numeric id makes Convert
                    // throw.
                    row.ID = Convert.ToInt32(attr.Value);
                }
                attr = dr.Attributes.GetNamedItem("sumtype");
                if ((attr != null) && (!String.IsNullOrEmpty(attr.Value.Trim())))
                {
                    // The sumtype name is matched ignoring case; a name that is not a
                    // SummaryItemType member makes Enum.Parse throw.
                    Object _tryParseResult = Enum.Parse(typeof(RatesRow.SummaryItemType), attr.Value.Trim(), true);
                    if (_tryParseResult is RatesRow.SummaryItemType)
                    {
                        row.SummaryType = (RatesRow.SummaryItemType)_tryParseResult;
                    }
                }
                attr = dr.Attributes.GetNamedItem("not_sum_level");
                if (attr != null)
                {
                    // not_sum_level limits the node levels at which Add merges this row; without
                    // it the row keeps -1, meaning every level.
                    row.MaxLevelForSum = Convert.ToInt32(attr.Value);
                }

                foreach (XmlNode column in dr.ChildNodes)
                {
                    RateCell cell;

                    Decimal parsedInt;
                    // A new NumberFormatInfo uses culture-independent settings, so "1.5" parses
                    // the same under any UI culture; text that is not a number is stored as a
                    // string cell, as the header captions are.
                    if (Decimal.TryParse(column.InnerText,
                        NumberStyles.Float,
                        new NumberFormatInfo(),
                        out parsedInt))
                    {
                        cell = new RateCell(parsedInt);
                    }
                    else
                    {
                        cell = new RateCell(column.InnerText);
                    }

                    attr = column.Attributes.GetNamedItem("period");
                    if (attr != null)
                    {
                        cell.PeriodId = attr.Value;
                    }

                    attr = column.Attributes.GetNamedItem("s");
                    if (attr != null)
                    {
                        cell.PlanOrFact = attr.Value;
                    }

                    attr = column.Attributes.GetNamedItem("isTot");
                    // Only the exact value "1" marks a summary cell.
                    if ((attr != null) && (attr.Value.Equals("1")))
                    {
                        cell.IsSummaryCell = true;
                    }

                    attr = column.Attributes.GetNamedItem("draw");
                    if (attr != null)
                    {
                        cell.Drawer = attr.Value;
                    }

                    row.Cells.Add(cell);
                }

                result.rows.Add(row);
            }

            // Each header cell's value, converted to text, becomes a column together with that
            // cell's PlanOrFact.
            result.Columns = result.rows[0].Cells
                .Select(d => RatesColumn.GetRatesColumn(d.Value.ToString(), d.PlanOrFact))
                .ToList();
            result.rows.RemoveAt(0);

            return result;
        }

        /// <summary>
        /// Cancels any edit whose new value's text begins with a minus sign, keeping editable cells
        /// non-negative.
        /// </summary>
        private static void repositoryItemSpinEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            if ((e.NewValue != null) && e.NewValue.ToString().StartsWith("-"))
            {
                e.Cancel = true;
            }
        }
    }
}
