using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Utils.Serializing;
using DevExpress.XtraGrid.Views.BandedGrid;

namespace Ixvonex.Reports.ConfigXmlParser.GridExtension
{
    /// <summary>
    /// A template column of a GroupBandedView: cloned per group value of its band, or per data field
    /// starting with FieldPrefix; MaximumTotal spreads a limit over the rows.
    /// </summary>
    public class DynamicColumn : BandedGridColumn
    {
        private readonly List<int> _editedRows = new List<int>();

        [Browsable(true)]
        [Category("Data")]
        [XtraSerializableProperty]
        public string FieldPrefix { get; set; }

        [Browsable(true)]
        [Category("Data")]
        [XtraSerializableProperty]
        public bool RemoveFieldPrefix { get; set; }

        [Browsable(true)]
        [Category("Data")]
        [XtraSerializableProperty]
        public bool ExpandColumnWithOwnerBand { get; set; }

        [Browsable(true)]
        [Category("Data")]
        [XtraSerializableProperty]
        public string UpdateField { get; set; }

        [Browsable(true)]
        [Category("Data")]
        [XtraSerializableProperty]
        public decimal MaximumTotal { get; set; }

        [Browsable(true)]
        [Category("Data")]
        [XtraSerializableProperty]
        public NullZeroTransform NullZeroTransformation { get; set; }

        [Browsable(true)]
        [Category("Data")]
        [XtraSerializableProperty]
        public bool VerticalCaption { get; set; }

        /// <summary>
        /// Row handles the user has edited in a column with a MaximumTotal.
        /// </summary>
        [Browsable(false)]
        public List<int> EditedRows
        {
            get { return _editedRows; }
        }

        /// <summary>
        /// Copies layout, captions, data binding, summary and the template settings into a new
        /// column; the band, Tag and edited rows are not copied.
        /// </summary>
        public DynamicColumn CloneNoBoxing()
        {
            var column = new DynamicColumn();
            column.AppearanceHeader.Assign(AppearanceHeader);
            column.AppearanceCell.Assign(AppearanceCell);
            column.OptionsColumn.Assign(OptionsColumn);
            column.DisplayFormat.Assign(DisplayFormat);
            column.SummaryItem.Assign(SummaryItem);
            column.Caption = Caption;
            column.CustomizationCaption = CustomizationCaption;
            column.ToolTip = ToolTip;
            column.FieldName = FieldName;
            column.Width = Width;
            column.MinWidth = MinWidth;
            column.MaxWidth = MaxWidth;
            column.UnboundType = UnboundType;
            column.UnboundExpression = UnboundExpression;
            column.RowIndex = RowIndex;
            column.AutoFillDown = AutoFillDown;
            column.FieldPrefix = FieldPrefix;
            column.RemoveFieldPrefix = RemoveFieldPrefix;
            column.ExpandColumnWithOwnerBand = ExpandColumnWithOwnerBand;
            column.UpdateField = UpdateField;
            column.MaximumTotal = MaximumTotal;
            column.NullZeroTransformation = NullZeroTransformation;
            column.VerticalCaption = VerticalCaption;
            return column;
        }
    }
}
