/*
 * Turns a flat DataTable into a grid layout in which columns placed under group bands are repeated
 * once per distinct value of a source field, and binds the result to a DevExpress banded grid.
 * ConfigureGridView clears all columns and bands and restores them from an XML layout, so it has
 * to run before FillData, which builds on those restored bands. FillData takes one of two paths.
 * When the group bands hold no bound columns, it expands prefix-based columns and binds the source
 * directly. Otherwise it builds a new table keyed by the non-grouped fields and fills per-value
 * columns named field_index. After binding, SetupSubTotals wires grouping and summaries, and the
 * event handlers add null/zero display rules, gradient and rotated headers, formula summaries over
 * other columns' summaries, and a per-column total limit that is shared out among rows the user
 * has not edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using System.Data;
using System.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;
using System.Drawing.Drawing2D;
using DevExpress.Data;
using System.Web;
using DevExpress.Data.Filtering.Helpers;
using System.Windows.Forms;
using System.IO;
using DevExpress.Data.Filtering;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using System.Text.RegularExpressions;
using Ixvonex.Reports.Common.Constants;

namespace Ixvonex.Reports.ConfigXmlParser.GridExtension
{
    /// <summary>
    /// A banded grid view whose band and column collections are the custom GroupBandCollection and
    /// DynamicColumnCollection (see CreateBands and CreateColumnCollection), so bands and columns
    /// restored from a layout can carry the grouping and dynamic-column settings read here.
    /// </summary>
    public class GroupBandedView : BandedGridView
    {
        /// <summary>
        /// Name of the data column that CalculateColumnSummary reads to match a row against a group
        /// row handle; the value must convert to Int32.
        /// </summary>
        private const string GroupRowHandleColumn = "GroupRowHandle";

        /// <summary>
        /// Rebuilt on every final custom-summary calculation from the substituted expression; no
        /// other member reads it.
        /// </summary>
        private ExpressionEvaluator summaryEvaluator;
        /// <summary>
        /// Distinct values found per band GroupColumn, in first-seen row order; stays null until
        /// FillData runs its aggregate path.
        /// </summary>
        private Dictionary<string, List<string>> groupValues;

        /// <summary>
        /// Builds a fresh options object on each read. Column layout and appearance are restored,
        /// along with data and visual settings. Columns absent from this view are added, and
        /// existing ones are not dropped.
        /// </summary>
        public OptionsLayoutGrid SerializationOptions
        {
            get
            {
                OptionsLayoutGrid options = new OptionsLayoutGrid();
                options.Columns.StoreAllOptions = true;
                options.Columns.StoreAppearance = true;
                options.Columns.StoreLayout = true;
                options.Columns.AddNewColumns = true;
                options.Columns.RemoveOldColumns = false;

                options.StoreAllOptions = false;
                options.StoreAppearance = true;
                options.StoreDataSettings = true;
                options.StoreVisualOptions = true;

                return options;
            }
        }

        /// <summary>
        /// Walks the whole band tree on every read, so the list is recomputed each time and
        /// reflects bands added or hidden since the last call.
        /// </summary>
        public List<GroupBand> GroupedBands
        {
            get
            {
                List<GroupBand> bandList = new List<GroupBand>();

                GetAllBands(bandList, this.Bands, true);

                return bandList;
            }
        }

        public Dictionary<string, List<string>> GroupValues
        {
            get { return groupValues; }
        }


        public GroupBandedView()
            : this(null)
        {

        }

        /// <summary>
        /// Both constructors end here. The parameterless one passes a null grid, which leaves the
        /// view to be attached to a GridControl later.
        /// </summary>
        public GroupBandedView(GridControl grid)
            : base(grid)
        {
            this.OptionsCustomization.AllowChangeBandParent = true;
            this.OptionsCustomization.AllowBandMoving = true;
            this.OptionsCustomization.AllowColumnResizing = true;
            this.OptionsCustomization.AllowRowSizing = true;
            this.OptionsCustomization.AllowGroup = true;
            // Columns are never created from the data source. Every column has to come from a
            // restored layout or from FillData/BindColumns.
            this.OptionsBehavior.AutoPopulateColumns = false;
            this.OptionsBehavior.AutoExpandAllGroups = true;
            this.OptionsBehavior.KeepGroupExpandedOnSorting = true;
            this.OptionsBehavior.SummariesIgnoreNullValues = true;

            this.OptionsView.ShowGroupPanel = false;
            this.OptionsView.ShowIndicator = false;

            // These handlers are attached once per instance. CellValueChanged is later detached
            // and reattached around programmatic writes so that those writes are not handled as
            // user edits.
            this.CustomColumnDisplayText += GroupBandedView_CustomColumnDisplayText;
            this.CustomDrawColumnHeader += GroupBandedView_CustomDrawColumnHeader;
            this.CustomDrawBandHeader += GroupBandedView_CustomDrawBandHeader;
            this.CustomSummaryCalculate += GroupBandedView_CustomSummaryCalculate;
            this.CellValueChanged += GroupBandedView_CellValueChanged;
            this.ValidatingEditor += GroupBandedView_ValidatingEditor;
        }

        /// <summary>
        /// Does nothing when dataSource is null. Band captions are first taken from the caption
        /// column of the source's first visible row. Note that the source's DefaultView.RowFilter
        /// is set repeatedly during the pivot.
        /// </summary>
        public void FillData(DataTable dataSource)
        {
            if (dataSource == null)
            {
                return;
            }

            DataTable newTable = new DataTable("GridData");

            // Only bands that are really visible and marked IsGroup are pivoted; their template
            // columns are cloned per group value.
            List<GroupBand> bands = this.GroupedBands;

            // Visible columns outside group bands become the row key of the new table; hidden ones
            // are copied along but take no part in matching rows.
            List<string> gridByFields = GetGroupByFields(dataSource, true);
            List<string> agregateFields = GetAgregateFields();
            List<string> hiddenByFields = GetGroupByFields(dataSource, false);

            // Dynamic bands get their captions per value later, so only static bands take a single
            // caption here, and only when the source has at least one row.
            foreach (var band in bands)
            {
                if (!string.IsNullOrEmpty(band.GroupCaptionColumn) && !band.CreateDynamicBands && dataSource.Columns.Contains(band.GroupCaptionColumn) && dataSource.DefaultView.Count > 0)
                {
                    string caption = dataSource.DefaultView[0][band.GroupCaptionColumn] as string;

                    if (!string.IsNullOrEmpty(caption))
                    {
                        band.Caption = caption;
                    }
                }
            }

            // No bound column under any group band means nothing needs pivoting, so prefix columns
            // are expanded and the source table itself is bound.
            if (agregateFields == null || agregateFields.Count == 0)
            {
                BindColumns(dataSource);

                GridControl.DataSource = dataSource;
                SetupSubTotals();
                ((GridView)GridControl.DefaultView).UpdateTotalSummary();

                return;
            }

            // Column order in the new table is key fields, then hidden fields, then the plain
            // aggregate fields, then the per-value columns added below; a name appearing in two of
            // these lists would make Columns.Add fail.
            foreach (string groupField in gridByFields)
            {
                newTable.Columns.Add(groupField, dataSource.Columns[groupField].DataType);
            }

            foreach (string hiddenField in hiddenByFields)
            {
                newTable.Columns.Add(hiddenField, dataSource.Columns[hiddenField].DataType);
            }

            foreach (string agrField in agregateFields)
            {
                if (dataSource.Columns.Contains(agrField))
                {
                    DataColumn column =  newTable.Columns.Add(agrField, dataSource.Columns[agrField].DataType);

                    // Numeric aggregate columns default to 0.0 so rows created without a value for
                    // them start at zero rather than DBNull.
                    if (IsNumber(dataSource.Columns[agrField].DataType))
                    {
                        column.DefaultValue = 0.0;
                    }
                }
            }

            // Dictionary.Add throws on a repeated key, so every group band must use a different
            // GroupColumn.
            groupValues = new Dictionary<string, List<string>>();

            foreach (GroupBand band in bands)
            {
                GridBandCollection collection = band.Collection ?? this.Bands;

                // Values come from ToString of each row, skipping empty strings and repeats, so a
                // null group value never gets its own column.
                List<string> groupFieldValues = GetGroupFieldValues(band.GroupColumn, dataSource);
                groupValues.Add(band.GroupColumn, groupFieldValues);

                GroupBand newBand = null;
                // A static band gets one visible clone holding a column per value. A dynamic band
                // gets a separate clone for each value inside the loop. Either way the clones are
                // inserted at the template's index, ahead of the template.
                if (!band.CreateDynamicBands)
                {
                    newBand = band.CloneNoBoxing();
                    newBand.Visible = true;
                    collection.Insert(band.Index, newBand);
                }

                for(int i = 0; i < groupFieldValues.Count; i++)
                {
                    var groupFieldValue = groupFieldValues[i];

                    // Single quotes are doubled for the DataView filter syntax, so a value O'Brien
                    // becomes [City]='O''Brien'.
                    dataSource.DefaultView.RowFilter = string.Format("[{0}]='{1}'", band.GroupColumn, groupFieldValue.Replace("'", "''"));

                    // The filter can still match no rows, for example when a value's ToString form
                    // does not compare equal in filter syntax; such values get no band or columns,
                    // but their index i is still consumed.
                    bool exists = dataSource.DefaultView.Count > 0;

                    string caption = string.Empty;
                    object groupColumnValue = null;

                    if (exists)
                    {
                        if (!string.IsNullOrEmpty(band.GroupCaptionColumn))
                        {
                            caption = dataSource.DefaultView[0][band.GroupCaptionColumn] as string;
                        }

                        if (!string.IsNullOrEmpty(band.GroupColumn))
                        {
                            groupColumnValue = dataSource.DefaultView[0][band.GroupColumn];
                        }
                    }

                    // The filter is cleared before the next value so later reads and the second
                    // pass start from an unfiltered view.
                    dataSource.DefaultView.RowFilter = string.Empty;

                    if (exists)
                    {
                        if (band.CreateDynamicBands)
                        {
                            newBand = band.CloneNoBoxing();
                            newBand.Visible = true;
                            newBand.Caption = caption;
                            newBand.ToolTip = caption;
                            newBand.GroupColumnValue = groupColumnValue;
                            collection.Insert(band.Index, newBand);
                        }

                        foreach (GridColumn _column in band.Columns)
                        {
                            DynamicColumn column = _column as DynamicColumn;
                            
                            if (column != null)
                            {
                                // Per-value names append the value's index, so template field
                                // Amount at index 2 becomes Amount_2; the same index is used when
                                // rows are filled in the second pass.
                                string fieldName = string.Format("{0}_{1}", column.FieldName, i);
                                DynamicColumn newColumn = column.CloneNoBoxing();
                                newColumn.Visible = true;
                                newColumn.FieldName = fieldName;
                                newColumn.SummaryItem.FieldName = fieldName;
                                // In a static band each column is captioned with the group value.
                                // In a dynamic band the value is already in the band caption, so
                                // only a lone column with an empty caption inherits it.
                                if (!band.CreateDynamicBands)
                                {
                                    newColumn.Caption = groupFieldValue;
                                }
                                else
                                    if (column.Caption == string.Empty && band.Columns.Count == 1)
                                    {
                                        newColumn.Caption = newBand.Caption;
                                    }

                                // Unbound columns get no table column. Their expression
                                // placeholder _## is pointed at the matching index, so
                                // [Amount_##]*2 becomes [Amount_2]*2.
                                if (_column.UnboundType != DevExpress.Data.UnboundColumnType.Bound)
                                {
                                    newColumn.UnboundExpression = newColumn.UnboundExpression.Replace("_##", string.Format("_{0}", i));
                                }
                                else
                                {
                                    Type type = dataSource.Columns[column.FieldName].DataType;
                                    
                                    DataColumn newTableColumn = newTable.Columns.Add(fieldName, type);

                                    // A numeric per-value column defaults to 0.0 only when the
                                    // template has a null/zero transformation set. With the
                                    // Default setting, missing cells stay DBNull.
                                    if (IsNumber(type))
                                    {
                                        if (newColumn.NullZeroTransformation != NullZeroTransform.Default)
                                        {
                                            newTableColumn.DefaultValue = 0.0;
                                        }
                                    }
                                }

                                newBand.Columns.Add(newColumn);
                            }
                        }
                    }
                }

                // The template band is hidden after its clones are inserted, which also keeps it
                // out of GroupedBands on any later read.
                band.Visible = false;
            }


            //теперь заполняем таблицу, которая будет биндится к гриду
            foreach (GroupBand band in bands)
            { 
                // The second pass recomputes the same value list, so index i lines up with the
                // column suffixes created above.
                List<string> groupFieldValues = GetGroupFieldValues(band.GroupColumn, dataSource);

                for (int i = 0; i < groupFieldValues.Count; i++)
                {
                    var groupFieldValue = groupFieldValues[i];

                    dataSource.DefaultView.RowFilter = string.Format("[{0}] = '{1}'", band.GroupColumn, groupFieldValue.Replace("'", "''"));

                    foreach (DataRowView row in dataSource.DefaultView)
                    {
                        StringBuilder builder = new StringBuilder();

                        // Each source row is matched to a new-table row by all key fields. An
                        // empty value is matched with IS NULL and any other value by quoted
                        // equality, joined with AND.
                        foreach (string groupField in gridByFields)
                        {
                            if (row[groupField] != null)
                            {
                                if (builder.Length != 0)
                                {
                                    builder.Append(" AND ");
                                }

                                // A DBNull key converts to an empty string, so nulls and empty
                                // strings are both matched with IS NULL here.
                                if (row[groupField].ToString() == string.Empty)
                                {
                                    builder.AppendFormat("[{0}] IS NULL", groupField);
                                }
                                else
                                {
                                    builder.AppendFormat("[{0}] = '{1}'", groupField, row[groupField].ToString().Replace("'", "''"));
                                }
                            }
                        }

                        // With no key fields the filter is empty and matches every row of the new
                        // table, so all source rows fold into one.
                        newTable.DefaultView.RowFilter = builder.ToString();

                        if (newTable.DefaultView.Count > 0)
                        {
                            foreach (DataRowView rowView in newTable.DefaultView)
                            {
                                foreach (GridColumn column in band.Columns)
                                {
                                    if (column.UnboundType == DevExpress.Data.UnboundColumnType.Bound)
                                    {
                                        string fieldName = string.Format("{0}_{1}", column.FieldName, i);

                                        // When both the stored cell and the source value parse as
                                        // doubles they are added, e.g. stored 10 and source 5 give
                                        // 15; otherwise the source value overwrites. The plain
                                        // aggregate column receives the same value as the
                                        // per-value column.
                                        if (rowView[fieldName] != DBNull.Value && double.TryParse(rowView[fieldName].ToString(), out double value1) 
                                            && double.TryParse(row[column.FieldName].ToString(), out double value2))
                                        {
                                            rowView[fieldName] = value1 + value2;
                                            rowView[column.FieldName] = value1 + value2;
                                        }
                                        else
                                        {
                                            rowView[fieldName] = row[column.FieldName];
                                            rowView[column.FieldName] = row[column.FieldName];
                                        }
                                    }
                                }
                            }

                            newTable.AcceptChanges();
                        }
                        else
                        {
                            // No row with these keys yet, so one is created carrying keys, hidden
                            // fields and this value's figures; AcceptChanges keeps the table free
                            // of pending row states.
                            DataRow newRow = newTable.NewRow();

                            foreach (string groupField in gridByFields)
                            {
                                newRow[groupField] = row[groupField];
                            }

                            foreach (string hiddenField in hiddenByFields)
                            {
                                newRow[hiddenField] = row[hiddenField];
                            }

                            foreach (GridColumn column in band.Columns)
                            {
                                if (column.UnboundType == DevExpress.Data.UnboundColumnType.Bound)
                                {
                                    // A DBNull source value leaves the per-value cell at its
                                    // column default, while the plain aggregate field still
                                    // receives the DBNull.
                                    if (row[column.FieldName] != DBNull.Value)
                                    {
                                        if (double.TryParse(row[column.FieldName].ToString(), out double value))
                                        {
                                            newRow[string.Format("{0}_{1}", column.FieldName, i)] = value;

                                        }
                                        else
                                        {
                                            newRow[string.Format("{0}_{1}", column.FieldName, i)] = row[column.FieldName];
                                        }
                                    }
                                    newRow[column.FieldName] = row[column.FieldName];
                                }
                            }

                            newTable.Rows.Add(newRow);
                            newTable.AcceptChanges();
                        }
                    }
                }
            }

            // A DataTable binds through its DefaultView, so the last key filter has to be cleared
            // or the grid would show only the matching rows.
            newTable.DefaultView.RowFilter = string.Empty;

            GridControl.DataSource = newTable;
            SetupSubTotals();
            ((GridView)GridControl.DefaultView).UpdateTotalSummary();
        }        

        /// <summary>
        /// Replaces the entire band and column set from an XML layout string; an empty or null
        /// string leaves the view untouched.
        /// </summary>
        public void ConfigureGridView(string xmlLayout)
        {
            if (string.IsNullOrEmpty(xmlLayout))
            {
                return;
            }

            // Clearing first means the restored layout alone defines the bands and columns, since
            // the restore options add new columns but never remove old ones.
            Columns.Clear();
            Bands.Clear();

            using (MemoryStream stream = new MemoryStream())
            {
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    // The layout may arrive HTML-entity encoded, so it is decoded before being
                    // written as UTF-8 for the restore.
                    xmlLayout = HttpUtility.HtmlDecode(xmlLayout);

                    writer.Write(xmlLayout);
                    writer.Flush();

                    // The stream is rewound after writing, since otherwise the restore would start
                    // reading at the end and find nothing.
                    stream.Position = 0;

                    this.RestoreLayoutFromStream(stream, SerializationOptions);
                }
            }

            // The restore options include visual settings, so these two options are set again
            // after loading because the layout could have turned them back on.
            this.OptionsView.ShowGroupPanel = false;
            this.OptionsView.ShowIndicator = false;
        }

        /// <summary>
        /// Supplies the collection type used for Bands, so bands created by restore and by Insert
        /// here are GroupBand-aware.
        /// </summary>
        protected override GridBandCollection CreateBands()
        {

            return new GroupBandCollection(this);
        }

        protected override GridColumnCollection CreateColumnCollection()
        {
            return new DynamicColumnCollection(this);
        }

        /// <summary>
        /// Returns the distinct non-empty string forms of one column in table row order, ignoring
        /// the view's filter, or an empty list when the column is missing.
        /// </summary>
        private List<string> GetGroupFieldValues(string groupFieldName, DataTable dataSource)
        {
            List<string> accumulator = new List<string>();

            if (dataSource.Columns.Contains(groupFieldName))
            {
                foreach (DataRow row in dataSource.Rows)
                {
                    string value = row[groupFieldName].ToString();

                    if (!string.IsNullOrEmpty(value) && !accumulator.Contains(value))
                    {
                        accumulator.Add(value);
                    }
                }
            }

            return accumulator;
        }

        /// <summary>
        /// With visible true, returns the visible columns that sit outside group bands and exist in
        /// the source; with false, the hidden ones. Each column's OwnerBand is cast to GroupBand
        /// for the membership test.
        /// </summary>
        private List<string> GetGroupByFields(DataTable dataSource, bool visible)
        {
            var result = new List<string>();
            foreach (BandedGridColumn column in Columns)
            {
                if ((visible && column.Visible ||
                    (!visible && !column.Visible)) && !GroupedBands.Contains((GroupBand)column.OwnerBand))
                {
                    if (dataSource.Columns.Contains(column.FieldName))
                    {
                        result.Add(column.FieldName);
                    }
                }

            }

            return result;
        }

        /// <summary>
        /// Field names of every bound column in every group band, in band then column order;
        /// unbound formula columns are left out because they have no source data.
        /// </summary>
        public List<string> GetAgregateFields()
        {
            var result = new List<string>();
            foreach (var band in GroupedBands)
            {
                foreach (GridColumn column in band.Columns)
                {
                    if (column.UnboundType == DevExpress.Data.UnboundColumnType.Bound)
                    {
                        result.Add(column.FieldName);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns source column names that start with the prefix, in table order, using an
        /// ordinal-culture StartsWith; a null table yields an empty list.
        /// </summary>
        private List<string> GetFieldsByPrefix(string prefix, DataTable dataSource)
        {
            List<string> accumulator = new List<string>();

            if (dataSource != null)
            {
                foreach (DataColumn column in dataSource.Columns)
                {
                    if (column.ColumnName.StartsWith(prefix))
                    {
                        accumulator.Add(column.ColumnName);
                    }
                }
            }

            return accumulator;
        }

        /// <summary>
        /// Replaces each visible template column that has a FieldPrefix with one clone per matching
        /// source column, either inside the original band or in cloned bands.
        /// </summary>
        private void BindColumns(DataTable dataSource)
        {
            // Templates are gathered first so that Columns is not modified while it is being
            // enumerated.
            List<DynamicColumn> dynamicColumns = new List<DynamicColumn>();

            foreach (BandedGridColumn column in Columns)
            {

                DynamicColumn dynamicColumn = column as DynamicColumn;

                if (dynamicColumn != null && !string.IsNullOrEmpty(dynamicColumn.FieldPrefix) && dynamicColumn.VisibleIndex != -1 )
                {
                    dynamicColumns.Add(dynamicColumn);
                }
            }

            // A template with no matching fields is still removed, leaving no column in its place.
            foreach (DynamicColumn dynamicColumn in dynamicColumns)
            {
                string prefix = dynamicColumn.FieldPrefix;
                int colIndex = dynamicColumn.ColIndex;
                int bandIndex = -1;

                List<string> fieldsByPrefix = GetFieldsByPrefix(prefix, dataSource);

                GridBand ownerBand = dynamicColumn.OwnerBand;

                // bandIndex records the owner band's position so that cloned bands can be inserted
                // in sequence where the original stood.
                if (ownerBand != null)
                {
                    ownerBand.Columns.Remove(dynamicColumn);
                    bandIndex = ownerBand.Index;
                }
                
                Columns.Remove(dynamicColumn);

                int colCounter = 0;

                foreach (string currentField in fieldsByPrefix)
                {
                    // With RemoveFieldPrefix, field Sum_North under prefix Sum_ is captioned
                    // North; otherwise the full field name is shown.
                    string _caption = dynamicColumn.RemoveFieldPrefix ? currentField.Substring(prefix.Length) : currentField;
                    DynamicColumn newColumn = dynamicColumn.CloneNoBoxing();

                    // A Custom summary keeps the template's summary field name, so its calculation
                    // still targets the original name.
                    if (newColumn.SummaryItem.SummaryType != SummaryItemType.Custom)
                    {
                        newColumn.SummaryItem.FieldName = currentField;
                    }

                    if (newColumn.SummaryItem.SummaryType != SummaryItemType.None)
                    {
                        GroupSummary.Add(newColumn.SummaryItem.SummaryType, newColumn.SummaryItem.FieldName, newColumn, newColumn.SummaryItem.DisplayFormat, newColumn.SummaryItem.Format);
                    }

                    newColumn.ToolTip = _caption;
                    newColumn.Visible = true;
                    newColumn.Caption = _caption;
                    newColumn.FieldName = currentField;
                    // UpdateField numbers clones from 1 in field order, so three matches give
                    // Sum_1, Sum_2 and Sum_3 under prefix Sum_.
                    newColumn.UpdateField = string.Format("{0}{1}", prefix, ++colCounter);
                        
                    Columns.Add(newColumn);

                    if (ownerBand != null)
                    {
                        // With band expansion each field gets its own cloned band captioned like
                        // the column; otherwise columns are inserted one after another from the
                        // template's ColIndex.
                        if (dynamicColumn.ExpandColumnWithOwnerBand && ownerBand is GroupBand)
                        {
                            GroupBand newBand = ((GroupBand)ownerBand).CloneNoBoxing();
                            newBand.Caption = _caption;
                            newBand.Columns.Add(newColumn);

                            if (ownerBand.ParentBand == null)
                            {
                                // Post-increment keeps the new bands in field order, each placed
                                // right after the previous clone and ahead of the original band.
                                Bands.Insert(bandIndex++, newBand);
                            }
                            else
                            {
                                ownerBand.ParentBand.Children.Insert(bandIndex++, newBand);
                            }
                        }
                        else
                        {
                            ownerBand.Columns.Insert(colIndex++, newColumn);
                        }
                    }
                }

                // The original band is removed once its clones are in place; this happens whenever
                // expansion is requested and an owner band exists.
                if (ownerBand != null && dynamicColumn.ExpandColumnWithOwnerBand)
                {
                    if (ownerBand.ParentBand == null)
                    {
                        Bands.Remove(ownerBand);
                    }
                    else
                    {
                        ownerBand.ParentBand.Children.Remove(ownerBand);
                    }
                }
            }
        }



        /// <summary>
        /// Depth-first walk that adds each really-visible GroupBand (only IsGroup ones when
        /// onlyGroup is set) and descends into the children of every band, grouped or not.
        /// </summary>
        void GetAllBands(List<GroupBand> bandList, GridBandCollection bands, bool onlyGroup)
        {
            foreach (GridBand b in bands)
            {
                GroupBand groupBand = b as GroupBand;

                if (groupBand != null && groupBand.ReallyVisible && (!onlyGroup || groupBand.IsGroup))
                {
                    bandList.Add(groupBand);
                }

                if (b.HasChildren)
                {
                    GetAllBands(bandList, b.Children, onlyGroup);
                }
            }
        }

        /// <summary>
        /// Draws a column or band header with an optional semi-transparent gradient and optional
        /// text rotated by 90 degrees. When neither applies, e.Handled stays false and the default
        /// drawing is used.
        /// </summary>
        private void CustomDrawHeader(CustomDrawObjectEventArgs e, AppearanceObject appearance, string headerText, bool isVertical)
        {
            if (e == null || appearance == null)
            {
                return;
            }

            bool handled = false;

            // The info object is cast unchecked, so this is only called from the column and band
            // header events.
            HeaderObjectInfoArgs info = (HeaderObjectInfoArgs)e.Info;

            // A gradient is drawn only when the appearance uses a back color and that color is
            // set. BackColor2 is the gradient's end color.
            if (appearance.Options.UseBackColor && appearance.BackColor != Color.Empty)
            {
                Rectangle r = e.Info.Bounds;
                info.Caption = string.Empty;
                
                // Alpha 100 of 255 lets the skin-drawn header show through the gradient.
                Color startColor = Color.FromArgb(100, appearance.BackColor);
                Color endColor = Color.FromArgb(100, appearance.BackColor2);

                r.Inflate(-1, -1);

                // The default header is drawn with its caption cleared first, so the gradient and
                // the text are drawn over it without a second copy of the text.
                e.Painter.DrawObject(e.Info);

                int gradientAngle = GetGradientAngle(appearance.GradientMode);

                using (LinearGradientBrush brush = new LinearGradientBrush(r, startColor, endColor, gradientAngle, true))
                {
                    e.Graphics.FillRectangle(brush, r);
                }

                // Horizontal text is drawn here in the caption rectangle. Vertical text is left to
                // the block below.
                if (!isVertical)
                {
                    e.Graphics.DrawString(headerText, appearance.Font, appearance.GetForeBrush(e.Cache), info.CaptionRect, appearance.TextOptions.GetStringFormat());

                    e.Handled = true;
                }

                handled = true;
            }

            // For vertical captions the background is drawn only if the gradient branch did not
            // draw it already.
            if (isVertical)
            {

                Rectangle captionRectangle = info.CaptionRect;

                // The caption is blanked so the default painter does not draw horizontal text
                // underneath the rotated text.
                info.Caption = string.Empty;

                if (!handled && e.Painter != null)
                {
                    e.Painter.DrawObject(info);
                }

                // The graphics state is saved because Transform rotates the Graphics, and
                // restoring it keeps later drawing unrotated.
                GraphicsState state = e.Graphics.Save();

                StringFormat format = appearance.TextOptions.GetStringFormat();
                format.Trimming = StringTrimming.EllipsisCharacter;

                // The caption rectangle is mapped into the rotated coordinate space so the text
                // lands inside the original header area.
                captionRectangle = Transform(e.Graphics, -90, captionRectangle);

                e.Graphics.DrawString(headerText, appearance.Font, appearance.GetForeBrush(e.Cache), captionRectangle, format);

                e.Graphics.Restore(state);

                e.Handled = true;
            }
        }

        /// <summary>
        /// Rotates the Graphics and returns the rectangle in the rotated space, with width and
        /// height swapped.
        /// </summary>
        private Rectangle Transform(Graphics g, int degree, Rectangle r)
        {
            g.RotateTransform(degree);

            // Sines and cosines are rounded to two places so that -90 degrees yields exactly cos 0
            // and sin -1 instead of tiny floating-point noise.
            float cos = (float)Math.Round(Math.Cos(degree * Math.PI / 180), 2);
            float sin = (float)Math.Round(Math.Sin(degree * Math.PI / 180), 2);

            Rectangle transformed = r;

            // For -90 degrees, rectangle (10,20,30,80) gives X = -20, Y = 10, then the offset
            // makes X = -100, with width 80 and height 30.
            transformed.X = (int)(r.X * cos + r.Y * sin);
            transformed.Y = (int)(r.X * -sin + r.Y * cos);
            transformed.Offset(-r.Height, 0);
            transformed.Width = r.Height;
            transformed.Height = r.Width;

            return transformed;
        }

        /// <summary>
        /// Re-applies the layout's grouping and copies every column's summary into a new group
        /// summary set; group footers are forced visible only when both grouping and summaries
        /// exist.
        /// </summary>
        private void SetupSubTotals()
        {
            GridGroupSummaryItemCollection totals = new GridGroupSummaryItemCollection(this);

            bool groupFound = false;
            bool summaryFound = false;

            // Calling Group on a column that already has a GroupIndex makes sure restored group
            // indices take effect on the freshly bound data.
            foreach (GridColumn column in Columns)
            {
                if (column.GroupIndex != -1)
                {
                    column.Group();

                    groupFound = true;
                }

                if (column.SummaryItem != null && column.SummaryItem.SummaryType != SummaryItemType.None)
                {
                    totals.Add(column.SummaryItem.SummaryType, column.SummaryItem.FieldName, column, column.SummaryItem.DisplayFormat, column.SummaryItem.Format);
                    summaryFound = true;
                }
            }

            // With summaries but no grouping, GroupSummary is left unchanged, because there are no
            // group rows to show it on.
            if (summaryFound)
            {
                if (groupFound)
                {
                    GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;

                    GroupSummary.Assign(totals);
                }
            }

            SetDefaultValuesForLimitedColumns();
        }

        /// <summary>
        /// Only int, long, decimal and double count as numbers here. float, short, byte and the
        /// other numeric types do not.
        /// </summary>
        private bool IsNumber(Type type)
        {
            bool isNumber = type == typeof(int)
                || type == typeof(long)
                || type == typeof(decimal)
                || type == typeof(double);

            return isNumber;
        }

        /// <summary>
        /// Maps a gradient mode to the brush angle; modes outside the four listed give 0, the
        /// horizontal angle.
        /// </summary>
        private int GetGradientAngle(LinearGradientMode gradientMode)
        {
            int angle = 0;

            switch (gradientMode)
            {
                case LinearGradientMode.Horizontal:
                    angle = 0;
                    break;
                case LinearGradientMode.Vertical:
                    angle = 90;
                    break;
                case LinearGradientMode.BackwardDiagonal:
                    angle = 45;
                    break;
                case LinearGradientMode.ForwardDiagonal:
                    angle = 225;
                    break;
            }

            return angle;
        }

        /// <summary>
        /// Count returns the table's full row count, without applying rowGroupHandle. For other
        /// types, when a handle is given, rows whose GroupRowHandle value differs are skipped.
        /// </summary>
        private decimal CalculateColumnSummary(DataTable dataTable, string fieldName, SummaryItemType summaryType, int? rowGroupHandle)
        {
            if (summaryType == SummaryItemType.Count)
            {
                return (decimal)dataTable.Rows.Count;
            }

            decimal value = 0;
            decimal localValue = 0;

            foreach (DataRow row in dataTable.Rows)
            {
                if (rowGroupHandle.HasValue)
                {
                    var handle = rowGroupHandle.Value;
                    var rowValue = Convert.ToInt32(row[GroupRowHandleColumn]);

                    if (handle != rowValue)
                    {
                        continue;
                    }
                }

                // Max and Min compare each value with a running value that starts at 0. Average
                // adds each value divided by the table's total row count. Unlisted summary types
                // add values like Sum.
                switch (summaryType)
                {
                    case SummaryItemType.Sum:
                        value += Convert.ToDecimal(row[fieldName]);
                        break;
                    case SummaryItemType.Average:
                        value += Convert.ToDecimal(row[fieldName]) / dataTable.Rows.Count;
                        break;
                    case SummaryItemType.Max:
                        localValue = Convert.ToDecimal(row[fieldName]);

                        if (localValue > value)
                        {
                            value = localValue;
                        }
                        break;
                    case SummaryItemType.Min:
                        localValue = Convert.ToDecimal(row[fieldName]);

                        if (localValue < value)
                        {
                            value = localValue;
                        }
                        break;
                    default:
                        value += Convert.ToDecimal(row[fieldName]);
                        break;
                }
            }

            return value;
        }

        /// <summary>
        /// Spreads a column's MaximumTotal evenly over all rows, but only while every cell in that
        /// column is null or zero. Once any row holds a nonzero value, nothing is overwritten.
        /// </summary>
        private void SetDefaultValuesForLimitedColumns()
        {
            foreach (GridColumn column in Columns)
            {
                DynamicColumn dynamicColumn = column as DynamicColumn;

                DataView view = DataSource as DataView;

                // Only visible DynamicColumns with a nonzero limit qualify, and only when the
                // view's data source is a DataView.
                if (dynamicColumn != null
                    && dynamicColumn.MaximumTotal != 0
                    && dynamicColumn.VisibleIndex != -1
                    && view != null)
                {
                    bool hasEditedRows = false;
                    foreach(DataRowView row in view)
                    {
                        if(row[dynamicColumn.FieldName] != DBNull.Value && row[dynamicColumn.FieldName] != null && Convert.ToDecimal(row[dynamicColumn.FieldName]) != 0)
                        {
                            hasEditedRows = true;
                            break;
                        }
                    }

                    if (!hasEditedRows)
                    {
                        // The change handler is detached so these default writes are not recorded
                        // in EditedRows or redistributed again.
                        CellValueChanged -= GroupBandedView_CellValueChanged;

                        // The share is not rounded, so a limit of 100 over 3 rows gives 33.333… in
                        // every row.
                        decimal defaultValue = view.Count == 0 ? 0 : dynamicColumn.MaximumTotal / view.Count;

                        for (int i = 0; i < view.Count; i++)
                        {
                            int rowHandle = this.GetRowHandle(i);
                            SetRowCellValue(rowHandle, dynamicColumn, defaultValue);
                        }

                        CellValueChanged += GroupBandedView_CellValueChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Applies each DynamicColumn's null/zero rule to cell text. With the Default rule the
        /// grid's own text is kept.
        /// </summary>
        public void GroupBandedView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.ListSourceRowIndex == int.MinValue)
            {
                return;
            }

            DynamicColumn column = e.Column as DynamicColumn;

            if (column != null)
            {
                if (column.NullZeroTransformation == NullZeroTransform.Default)
                {
                    return;
                }

                double value;
                object cellValue = e.Value;

                // Under NullToZero a null cell in a numeric column shows a formatted zero; under
                // any other rule it shows blank.
                if (cellValue == null || cellValue == DBNull.Value)
                {
                    if (IsNumber(column.ColumnType) && column.NullZeroTransformation == NullZeroTransform.NullToZero)
                    {
                        e.DisplayText = column.DisplayFormat.GetDisplayText(0m);
                    }
                    else
                    {
                        e.DisplayText = string.Empty;
                    }

                    return;
                }

                // Under ZeroToNull a cell whose text parses to 0, such as 0.00, is shown blank.
                if (double.TryParse(cellValue.ToString(), out value))
                {
                    if (value == 0 && column.NullZeroTransformation == NullZeroTransform.ZeroToNull)
                    {
                        e.DisplayText = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Only DynamicColumns get custom drawing; other columns keep the default header.
        /// </summary>
        private void GroupBandedView_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            DynamicColumn column = e.Column as DynamicColumn;

            if (column != null)
            {
                CustomDrawHeader(e, e.Column.AppearanceHeader, column.GetTextCaption(), column.VerticalCaption);
            }
        }

        private void GroupBandedView_CustomDrawBandHeader(object sender, BandHeaderCustomDrawEventArgs e)
        {
            GroupBand band = e.Band as GroupBand;

            if (band != null)
            {
                CustomDrawHeader(e, e.Band.AppearanceHeader, band.GetTextCaption(), band.VerticalCaption);
            }
        }


        /// <summary>
        /// Computes a formula summary for an unbound column. Each [name] or {name} token in its
        /// expression is replaced by another column's total or group value, and the resulting
        /// constant expression is then evaluated.
        /// </summary>
        private void GroupBandedView_CustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
        {
            string unboundExpression;
            string expressionPart;
            string fieldName;
            double value;
            // The column is located through the summary item's FieldName, so the summary must
            // target the formula column's own field name.
            var column = this.Columns[((GridSummaryItem)e.Item).FieldName];

            // Work is done only at the Calculate stage, once per summary, and only for unbound
            // columns with an expression; otherwise TotalValue is left as the grid set it.
            if (this.DataSource != null && column != null
                && column.UnboundType != UnboundColumnType.Bound
                && !string.IsNullOrEmpty(column.UnboundExpression)
                && e.SummaryProcess == CustomSummaryProcess.Calculate)
            {
                // When the owner band is hidden, for example a template band hidden by FillData,
                // the summary is skipped.
                if (!column.OwnerBand.Visible)
                {
                    return;
                }

                unboundExpression = column.UnboundExpression;

                var matches = Regex.Matches(unboundExpression, @"[[{].*?[}\]]"); 
                // при замене выражения через CriteriaOperator выражение типа [VAR1] ## [VAR2] нарушает синтаксис и CriteriaOperator выбрасывает исключение.
                // замена через DevExpress.Data.Filtering.CriteriaOperator.Parse глючит, нет возможности понять, где пользователь ошибся при наборе выражения
                // поэтому предварительно проверем выражение регулярным выражением

                foreach (Match match in matches)
                {
                    expressionPart = match.Groups[0].Value;
                    fieldName = expressionPart.Trim(new char[] { '[', ']', '{', '}' });
                    value = 0;

                    // A token is resolved by field name first and by column name second.
                    GridColumn summaryColumn = this.Columns.ColumnByFieldName(fieldName);
                    if (summaryColumn == null)
                    {
                        summaryColumn = this.Columns.ColumnByName(fieldName);
                    }

                    // For a total summary, the token takes the referenced column's own total
                    // summary value.
                    if (e.IsTotalSummary)
                    {
                        value = Convert.ToDouble(summaryColumn.SummaryItem.SummaryValue);
                    }

                    // For a group summary, the token takes the group row's value, which is
                    // replaced by the parent row's group summary value when a group summary item
                    // exists for that field.
                    if (e.IsGroupSummary)
                    {
                        value = Convert.ToDouble(GetGroupRowValue(e.GroupRowHandle, summaryColumn));

                        GridView view = sender as GridView;

                        foreach (GridGroupSummaryItem summaryItem in view.GroupSummary)
                        {
                            if (summaryItem.FieldName == fieldName)
                            {
                                int parentRowHandle = view.GetParentRowHandle(e.RowHandle);
                                value = Convert.ToDouble(view.GetGroupSummaryValue(parentRowHandle, summaryItem));
                                break;
                            }
                        }
                    }

                    // Every occurrence of the token is replaced by the value with two decimals and
                    // a dot separator, so a comma-decimal culture's 1234,50 becomes 1234.50;
                    // totals of 250 and 10 in [Sales]/[Qty] give 250.00 / 10.00.
                    unboundExpression = unboundExpression.Replace(expressionPart, value.ToString("#.00").Replace(",", "."));
                }

                CriteriaOperator unboundCrit = CriteriaOperator.Parse(unboundExpression);
                Exception evaluationException;
                // An evaluator creation error is rethrown, so a malformed formula surfaces as an
                // exception and is not shown as a zero total.
                summaryEvaluator = ((DataControllerBase)DataController).CreateExpressionEvaluator(unboundCrit, true, out evaluationException);
                if (evaluationException != null)
                {
                    throw evaluationException;
                }

                if (summaryEvaluator != null)
                {
                    try
                    {
                        // No row is passed to Evaluate because the tokens have already been
                        // replaced by numbers. NaN, infinite results and any evaluation exception
                        // become 0.
                        double dvalue = Convert.ToDouble(summaryEvaluator.Evaluate(null));
                        e.TotalValue = double.IsNaN(dvalue) || double.IsPositiveInfinity(dvalue) || double.IsNegativeInfinity(dvalue) ? 0 : dvalue;
                    }
                    catch (Exception)
                    {
                        e.TotalValue = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps a limited column's total equal to MaximumTotal. The edited row is remembered, and
        /// the remainder is split evenly over the rows not yet edited.
        /// </summary>
        private void GroupBandedView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            var dynamicColumn = e.Column as DynamicColumn;

            DataView view = this.DataSource as DataView;

            if (view != null && dynamicColumn != null && dynamicColumn.MaximumTotal != 0)
            {
                // EditedRows is kept on the column, so a row stays excluded from redistribution on
                // every later edit of any row.
                if (!dynamicColumn.EditedRows.Contains(e.RowHandle))
                {
                    dynamicColumn.EditedRows.Add(e.RowHandle);
                }

                // With no unedited rows left the share is 0, which also avoids dividing by zero.
                int countNotEditedRows = view.Count - dynamicColumn.EditedRows.Count;

                decimal sumEditedRows = 0;

                foreach (int rowHandle in dynamicColumn.EditedRows)
                {
                    sumEditedRows += Convert.ToDecimal(GetRowCellValue(rowHandle, dynamicColumn));
                }

                // The share is rounded to cents: limit 100 with 40 edited over 4 rows gives 15.00,
                // and 100 over 3 rows gives round(3333.33)/100 = 33.33, using decimal.Round's
                // default to-even rounding.
                decimal colVal = countNotEditedRows == 0 ? 0 : decimal.Round((dynamicColumn.MaximumTotal - sumEditedRows) * 100 / countNotEditedRows) / 100;

                // The handler is detached during the writes below so they do not re-enter this
                // method and mark every row as edited.
                CellValueChanged -= GroupBandedView_CellValueChanged;

                for (int i = 0; i < view.Count; i++)
                {
                    int rowHandle = this.GetRowHandle(i);

                    if (!dynamicColumn.EditedRows.Contains(rowHandle))
                    {
                        SetRowCellValue(rowHandle, dynamicColumn, colVal);
                    }
                }

                CellValueChanged += GroupBandedView_CellValueChanged;
            }
        }

        /// <summary>
        /// Rejects an edit to a limited column when the new value plus the values of other
        /// already-edited rows would exceed MaximumTotal.
        /// </summary>
        private void GroupBandedView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            DynamicColumn dynamicColumn = this.FocusedColumn as DynamicColumn;

            DataView view = this.DataSource as DataView;

            if (view != null && dynamicColumn != null && dynamicColumn.MaximumTotal != 0)
            {
                decimal colEditedValue = 0;

                try
                {
                    // A value that cannot be cast to decimal is rejected with the cast error text.
                    colEditedValue = Convert.ToDecimal(e.Value);
                }
                catch (InvalidCastException ex)
                {
                    e.Valid = false;
                    e.ErrorText = ex.Message;
                    return;
                }

                // The focused row's old value is not counted, so re-editing a row is checked
                // against its new value only.
                decimal rowSumValue = colEditedValue;

                for (int i = 0; i < view.Count; i++)
                {
                    int rowHandle = this.GetRowHandle(i);

                    if (dynamicColumn.EditedRows.Contains(rowHandle) && this.FocusedRowHandle != rowHandle)
                    {
                        rowSumValue += Convert.ToDecimal(GetRowCellValue(rowHandle, dynamicColumn));
                    }
                }
                
                // For example, with limit 100 and other edited rows at 30 and 50, entering 25 sums
                // to 105 and is refused, while 20 sums to exactly 100 and is accepted.
                if (rowSumValue > dynamicColumn.MaximumTotal)
                {
                    e.Valid = false;
                    e.ErrorText = string.Format("Сумма по колонке не должна превышать {0}!", dynamicColumn.MaximumTotal);
                }
                else
                {
                    e.Valid = true;
                    e.ErrorText = string.Empty;
                }
            }
        }
    }
}
