/*
 * Builds a modal dialog of one label and control row per field and reads the chosen values back as
 * a CascadedAimEntity. Every combo starts with an any-value item whose id is -1. The territory
 * combos cascade: a region choice refills the districts, and that refill's selection refills the
 * cities, by filtering RegionsDataSet rows on the parent id column. The reference combos are
 * filled once in the constructor from their providers. The Aim property builds a new entity from
 * the current control state each time it is read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Ixvonex.Reports.RPI.DataProvider.Entities;
using Ixvonex.Reports.RPI.DataProvider.Providers;
using Ixvonex.Reports.RPI.Localization;

namespace Ixvonex.Reports.RPI.Main
{
    /// <summary>
    /// Form of a new cascaded aim: territory, SKU, aim type, outlet kind, period and value
    /// </summary>
    public class AimEditForm : Form
    {
        /// <summary>
        /// Combo item: database id (-1 for any value) and its name
        /// </summary>
        private class Item
        {
            /// <summary>
            /// -1 for the any-value item; otherwise the database id of the row or entity.
            /// </summary>
            public long Id;
            public string Name;

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Loaded once per form and reused by every territory refill, so changing the region does
        /// not query again.
        /// </summary>
        private RegionsDataSet _regions;
        private TableLayoutPanel _layout;
        private ComboBox _region, _district, _city, _sku, _kpi, _dsm, _olGroup, _olType, _olSubType;
        private DateTimePicker _start, _end;
        private TextBox _kpiValue;
        private CheckBox _focused;

        public AimEditForm()
        {
            // The layout has two columns, a fixed 150-pixel caption column and a control column
            // that takes the rest; AddRow relies on this pair.
            Text = Resource.NewAimFormCaption;
            Width = 460;
            Height = 470;
            StartPosition = FormStartPosition.CenterParent;
            _layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            _layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
            _layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            Controls.Add(_layout);

            // Region items come from all rows (null filter); the district and city combos are
            // created with only the any-value item and filled by the cascade below.
            _regions = new RegionsDataProvider().GetData();
            _region = AddCombo(Resource.ComposedRegionNameColumn, Items(_regions.Region, "RegionIdColumn", "RegionNameColumn", null));
            _district = AddCombo(Resource.ComposedDistrictNameColumn, null);
            _city = AddCombo(Resource.ComposedCityNameColumn, null);
            // The handlers are attached before the first Refill on purpose. That Refill selects
            // the district's first item, which raises the district handler and so also fills the
            // cities; attaching them later would leave the city combo holding only the any-value
            // item.
            _region.SelectedIndexChanged += delegate { Refill(_district, _regions.District, "DistrictIdColumn", "DistrictNameColumn", "RegionIdColumn", _region); };
            _district.SelectedIndexChanged += delegate { Refill(_city, _regions.City, "CityIdColumn", "CityNameColumn", "DistrictIdColumn", _district); };
            Refill(_district, _regions.District, "DistrictIdColumn", "DistrictNameColumn", "RegionIdColumn", _region);

            List<Item> items = new List<Item>();
            // A provider that returns null leaves the combo with just its any-value item, rather
            // than throwing in the loop.
            foreach (ProductCombineEntity sku in new ProductCombineDataProvider().GetList() ?? new List<ProductCombineEntity>())
            {
                items.Add(new Item { Id = sku.Id, Name = sku.Name });
            }
            _sku = AddCombo(Resource.ProductCombineNameColumn, items);

            items = new List<Item>();
            foreach (KPIEntity kpi in new KPIDataProvider().GetList() ?? new List<KPIEntity>())
            {
                // Aim types are keyed by TypeId. ValidateAim rejects ids of 0 or below, so leaving
                // the any-value item (-1) chosen fails validation.
                items.Add(new Item { Id = kpi.TypeId, Name = kpi.TypeName });
            }
            _kpi = AddCombo(Resource.KPITypeNameColumn, items);

            items = new List<Item>();
            foreach (DSMEntity dsm in new DSMDataProvider().GetList() ?? new List<DSMEntity>())
            {
                items.Add(new Item { Id = dsm.Id, Name = dsm.Name });
            }
            _dsm = AddCombo(Resource.DSMNameColumn, items);

            items = new List<Item>();
            foreach (OutletGroupEntity group in new OutletGroupsDataProvider().GetList() ?? new List<OutletGroupEntity>())
            {
                items.Add(new Item { Id = group.Id, Name = group.Name });
            }
            _olGroup = AddCombo(Resource.OLGroupNameColumn, items);

            items = new List<Item>();
            foreach (OutletTypeEntity type in new OutletTypesDataProvider().GetList() ?? new List<OutletTypeEntity>())
            {
                items.Add(new Item { Id = type.Id, Name = type.Name });
            }
            _olType = AddCombo(Resource.OLTypeNameColumn, items);

            items = new List<Item>();
            foreach (OutletSubTypeEntity subType in new OutletSubTypesDataProvider().GetList() ?? new List<OutletSubTypeEntity>())
            {
                items.Add(new Item { Id = subType.Id, Name = subType.Name });
            }
            _olSubType = AddCombo(Resource.OLSubTypeNameColumn, items);

            // The start date is on by default and the end date is off, so a new aim has today as
            // its start and an open end until the user ticks the end box; the default end value is
            // one month ahead.
            _start = new DateTimePicker { ShowCheckBox = true, Checked = true, Format = DateTimePickerFormat.Short, Value = DateTime.Today };
            _end = new DateTimePicker { ShowCheckBox = true, Checked = false, Format = DateTimePickerFormat.Short, Value = DateTime.Today.AddMonths(1) };
            AddRow(Resource.DateStartPeriodColumn, _start);
            AddRow(Resource.DateEndPeriodColumn, _end);
            _kpiValue = new TextBox();
            AddRow(Resource.KPIValueColumn, _kpiValue);
            _focused = new CheckBox();
            AddRow(Resource.IsFocusedColumn, _focused);

            // Buttons are added Cancel first to a right-to-left flow, so OK sits rightmost; their
            // DialogResult values close the dialog, and AcceptButton/CancelButton map the Enter
            // and Esc keys to them.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = Resource.NewAimFormButtonCancel, DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = Resource.NewAimFormButtonOk, DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Gets the aim as filled in the form; an unchecked date is an open period border
        /// </summary>
        public CascadedAimEntity Aim
        {
            get
            {
                // SupervisorId, SettlementId and ProximityId are always -1, because the form has
                // no control for them. Unchecked dates become DateTime.MinValue, which SaveNewAim
                // stores as DBNull. KPIValue is the raw text, not parsed.
                return new CascadedAimEntity
                {
                    RegionId = SelectedId(_region),
                    DistrictId = SelectedId(_district),
                    CityId = SelectedId(_city),
                    ProductCnId = SelectedId(_sku),
                    KPITypeId = SelectedId(_kpi),
                    DSMId = SelectedId(_dsm),
                    SupervisorId = -1,
                    SettlementId = -1,
                    ProximityId = -1,
                    OlGroupId = SelectedId(_olGroup),
                    OlTypeId = SelectedId(_olType),
                    OlSubTypeId = SelectedId(_olSubType),
                    DateStartPeriod = _start.Checked ? _start.Value.Date : DateTime.MinValue,
                    DateEndPeriod = _end.Checked ? _end.Value.Date : DateTime.MinValue,
                    KPIValue = _kpiValue.Text,
                    IsFocused = _focused.Checked
                };
            }
        }

        private static int SelectedId(ComboBox combo)
        {
            // Returns -1 when nothing is selected, the same id as the any-value item; otherwise
            // the item's long id is narrowed to int.
            return combo.SelectedItem == null ? -1 : (int)((Item)combo.SelectedItem).Id;
        }

        private static List<Item> Items(DataTable table, string idColumn, string nameColumn, string filter)
        {
            List<Item> items = new List<Item>();
            // DataTable.Select with a null filter returns every row; Convert.ToInt64 throws on a
            // DBNull id, so the id column must be filled.
            foreach (DataRow row in table.Select(filter))
            {
                items.Add(new Item { Id = Convert.ToInt64(row[idColumn]), Name = row[nameColumn].ToString() });
            }
            return items;
        }

        /// <summary>
        /// Fills a territory combo with the children of the parent combo's choice (all when any value is chosen)
        /// </summary>
        private static void Refill(ComboBox combo, DataTable table, string idColumn, string nameColumn, string parentColumn, ComboBox parent)
        {
            // For example, region id 5 gives the filter "RegionIdColumn = 5"; the any-value choice
            // (-1) gives a null filter, which lists every district of every region.
            int parentId = SelectedId(parent);
            Fill(combo, Items(table, idColumn, nameColumn, parentId < 0 ? null : parentColumn + " = " + parentId));
        }

        private static void Fill(ComboBox combo, List<Item> items)
        {
            // Clearing removes the old selection; selecting index 0 afterwards raises
            // SelectedIndexChanged, which drives the region→district→city cascade. A null list
            // leaves only the any-value item.
            combo.Items.Clear();
            combo.Items.Add(new Item { Id = -1, Name = Resource.ComboBoxItemAnyValueText });
            if (items != null)
            {
                combo.Items.AddRange(items.ToArray());
            }
            combo.SelectedIndex = 0;
        }

        private ComboBox AddCombo(string caption, List<Item> items)
        {
            // DropDownList allows only listed items, so SelectedItem is always an Item or null and
            // the cast in SelectedId holds.
            ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            Fill(combo, items);
            AddRow(caption, combo);
            return combo;
        }

        private void AddRow(string caption, Control control)
        {
            // Each call adds a caption label and then the control, so they fill the two columns of
            // one layout row; rows appear in call order.
            control.Dock = DockStyle.Fill;
            _layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            _layout.Controls.Add(control);
        }
    }
}
