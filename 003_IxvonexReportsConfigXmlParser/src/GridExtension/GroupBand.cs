/*
 * Extends a DevExpress banded-grid band with grouping settings (group column, caption column and
 * current group value), a vertical-caption flag and a dynamic-bands flag, the designer-visible
 * ones marked for XtraSerializer layout saving. Its child band collection is a
 * GroupBandCollection, so child bands created through that collection are GroupBand instances too.
 * Height is stored on the owning view when one is attached and locally otherwise. CloneNoBoxing
 * copies appearance, layout and grouping settings into a fresh band.
 */
using DevExpress.Utils.Serializing;
using DevExpress.XtraGrid.Views.BandedGrid;
using System;
using System.ComponentModel;

namespace Ixvonex.Reports.ConfigXmlParser.GridExtension
{
    public class GroupBand : GridBand, ICloneable
    {
        /// <summary>
        /// Holds Height only while the band has no View.
        /// </summary>
        private int _height;

        public GroupBand()
        {
            // Matches the DefaultValue(true) attribute on the property, so the designer and
            // serializer treat true as the unchanged default.
            CreateDynamicBands = true;
        }

        [Browsable(true)]
        [XtraSerializableProperty]
        [Category("Data")]
        public string GroupColumn { get; set; }

        [Browsable(true)]
        [Category("Data")]
        [XtraSerializableProperty]
        public string GroupCaptionColumn { get; set; }

        [Browsable(false)]
        public object GroupColumnValue { get; set; } 
        

        [Browsable(false)]
        public override object Tag
        {
            get { return base.Tag; }
            set
            {
                base.Tag = value;
            }
        }

        protected override GridBandCollection CreateBandCollection()
        {
            // Lets CreateBand on this band's child collection return GroupBand rather than a plain
            // GridBand.
            return new GroupBandCollection( View );
        }

        [Browsable(false)]
        public bool IsGroup
        {
            // True only when GroupColumn names something; null or "" means the band is an ordinary
            // band.
            get { return !string.IsNullOrEmpty(GroupColumn); }
        }

        [XtraSerializableProperty]
        [Category("Data")]
        [Browsable(true)]
        public bool VerticalCaption { get; set; }

        [DefaultValue(true)]
        [Browsable(true)]
        [XtraSerializableProperty]
        [Category("Data")]
        public bool CreateDynamicBands { get;  set; }

        [Browsable(true)]
        [XtraSerializableProperty]
        [Category("Data")]
        public int Height
        {
            get
            {
                // When attached, the value is the view-wide BandPanelRowHeight, so setting it on
                // one band changes the band panel row height for every band in that view.
                if (View != null)
                    return View.BandPanelRowHeight;

                return _height;
            }
            set
            {
                if (View != null)
                    View.BandPanelRowHeight = value;
                else
                    _height = value;
            }
        }

        public object Clone()
        {
            // Same result as CloneNoBoxing, returned as object to satisfy ICloneable.
            return CloneNoBoxing();
        }


        public GroupBand CloneNoBoxing()
        {
            var band = new GroupBand();
            band.AppearanceHeader.Assign(AppearanceHeader);
            band.OptionsBand.Assign(OptionsBand);
            band.Width = Width;
            band.AutoFillDown = AutoFillDown;
            band.Fixed = Fixed;
            band.MinWidth = MinWidth;
            // The clone is always visible, whatever this band's Visible value is; child bands and
            // Height are not copied.
            band.Visible = true;
            band.Caption = Caption;
            band.ToolTip = ToolTip;
            band.GroupColumn = GroupColumn;
            band.GroupCaptionColumn = GroupCaptionColumn;
            band.GroupColumnValue = GroupColumnValue;
            band.VerticalCaption = VerticalCaption;
            band.RowCount = RowCount;
            return band;
        }
    }
}
