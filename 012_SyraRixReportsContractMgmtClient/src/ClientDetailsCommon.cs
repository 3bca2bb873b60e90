/*
 * Edits a client's requisites and shows figures drawn from its outlets. LoadData binds the lookup
 * combos and attaches their cascade handlers on the first call only, then fills the fields from
 * the client's details or, for a new client, from those of one outlet. Region, district and
 * settlement type narrow the city list, and the distribution channel filters the distributors. The
 * sales, outlet type and distributor grids are queried by client id and an optional list of outlet
 * codes, which RefreshPOCDependentData supplies while the addresses tab still has unsaved changes.
 * GetAllFields copies the edited values into a ClientDetailsDTO for saving.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.Utility;
using SyraRix.Reports.Common.ValidationBusinessRules;

namespace SyraRix.Reports.ContractMgmtClients
{
    /// <summary>
    /// The client's requisites (name, codes, taxation, settlement, accountant, contact person) and
    /// what its outlets give: average monthly beer sales, outlet types and distributors.
    /// </summary>
    public class ClientDetailsCommon : CommonBaseControl
    {
        private int clientId;
        /// <summary>
        /// Set once a new client's fields have been filled from an outlet, so IsForAutoPopulate
        /// stops asking for it.
        /// </summary>
        private bool autoPopulated;
        /// <summary>
        /// Null after LoadData; otherwise it holds the comma-separated codes passed to
        /// RefreshPOCDependentData.
        /// </summary>
        private string pocList;

        internal TextBox textName, textAddress, textEdrpou, textIin, textBookkeeper, textBookkeeperPhone, textNotes;
        internal TextBox textContactName, textContactPosition, textContactPhone, textContactMobile, textContactEmail;
        internal ComboBox comboTax, comboRegion, comboDistrict, comboCityType, comboCity, comboDistrChannel;
        private TableLayoutPanel fields;
        internal GridControl gridSales, gridPocTypes, gridDistributors;

        public ClientDetailsCommon()
        {
            InitializeComponent();
        }

        /// <summary> A new client whose requisites have not yet been taken from its first outlet </summary>
        public bool IsForAutoPopulate()
        {
            // True only for an unsaved client (id 0 or less) whose fields have not yet been taken
            // from an outlet.
            return clientId <= 0 && !autoPopulated;
        }

        /// <summary> Reads the client's requisites, or for a new client those of the outlet addressId </summary>
        public void LoadData(int clientId, long addressId)
        {
            this.clientId = clientId;
            // Resets any outlet list from an earlier RefreshPOCDependentData, so the dependent
            // grids are queried by client id alone.
            pocList = null;
            // A null DataSource means this is the first load; binding and subscribing once keeps
            // later reloads from attaching the handlers twice.
            if (comboTax.DataSource == null)
            {
                Bind(comboTax, DataProvider.TaxesList);
                Bind(comboRegion, DataProvider.RegionList, "Region_ID", "Region_name");
                Bind(comboCityType, DataProvider.CityTypeList);
                Bind(comboDistrChannel, DataProvider.ChannelsList, "ChanelType_id", "ChanelType");
                // The handlers are attached after the initial Bind calls, so binding the region
                // and type lists does not start district or city loads.
                comboRegion.SelectedIndexChanged += (s, e) => Bind(comboDistrict, DataProvider.GetDistrictList(ConvertEx.ToInt(comboRegion.SelectedValue)), "District_ID", "District_name");
                comboDistrict.SelectedIndexChanged += (s, e) => LoadCities();
                comboCityType.SelectedIndexChanged += (s, e) => LoadCities();
                comboDistrChannel.SelectedIndexChanged += (s, e) => LoadDistributors();
            }

            // With neither a client id nor an outlet nothing is queried, and SetFields clears
            // every field.
            DataTable details = clientId > 0 || addressId > 0 ? DataProvider.GetClientDetails(clientId, addressId) : null;
            DataRow row = details != null && details.Rows.Count > 0 ? details.Rows[0] : null;
            // Only a new client that actually got a details row from an outlet counts as
            // auto-populated.
            if (clientId <= 0 && addressId > 0 && row != null)
            {
                autoPopulated = true;
            }
            SetFields(row);
            LoadPocDependentData();
        }

        private void SetFields(DataRow row)
        {
            // A missing row yields empty strings here and cleared selections below.
            Func<string, string> text = name => row == null ? string.Empty : Convert.ToString(row[name]);
            textName.Text = text("LEGAL_NAME");
            textAddress.Text = text("LEGAL_ADDRESS");
            textEdrpou.Text = text("EDRPOU");
            textIin.Text = text("IIN");
            textBookkeeper.Text = text("ACCOUNTANT");
            textBookkeeperPhone.Text = text("ACCOUNTANT_PHONE");
            textNotes.Text = text("NOTES");
            textContactName.Text = text("ASSIGNEE");
            textContactPosition.Text = text("ASSIGNEE_APPOINTMENT");
            textContactPhone.Text = text("ASSIGNEE_PHONE");
            textContactMobile.Text = text("ASSIGNEE_MOBILE");
            textContactEmail.Text = text("ASSIGNEE_EMAIL");
            // Each choice reloads the list below it, so they are set from the region down.
            Select(comboTax, row == null ? null : row["FISCALTYPE_ID"]);
            Select(comboRegion, row == null ? null : row["REGION_ID"]);
            Select(comboDistrict, row == null ? null : row["DISTRICT_ID"]);
            Select(comboCityType, row == null ? null : row["SETTLEMENT_TYPE"]);
            Select(comboCity, row == null ? null : row["CITY_ID"]);
        }

        private static void Select(ComboBox combo, object value)
        {
            // Null or DBNull clears the selection, which in turn clears the lists that depend on
            // this combo.
            if (value == null || value == DBNull.Value)
            {
                combo.SelectedIndex = -1;
            }
            else
            {
                combo.SelectedValue = Convert.ToInt32(value);
            }
        }

        private void LoadCities()
        {
            // Cities need both a district and a settlement type; if either is missing, the city
            // list is bound to null and emptied.
            Bind(comboCity, comboDistrict.SelectedValue == null || comboCityType.SelectedValue == null ? null
                : DataProvider.GetCityList(ConvertEx.ToInt(comboDistrict.SelectedValue), ConvertEx.ToInt(comboCityType.SelectedValue)));
        }

        private static void Bind(ComboBox combo, DataTable table, string valueMember = "ID", string displayMember = "NAME")
        {
            // The source is detached before DisplayMember and ValueMember change, then reattached,
            // and nothing is left selected.
            combo.DataSource = null;
            combo.DisplayMember = displayMember;
            combo.ValueMember = valueMember;
            combo.DataSource = table;
            combo.SelectedIndex = -1;
        }

        /// <summary> Reloads sales, outlet types and distributors for the outlets the addresses tab holds now (saved or not) </summary>
        public void RefreshPOCDependentData(int clientId, string pocList)
        {
            // Keeps the given outlet list, so later changes of the distribution channel still
            // filter by the same outlets.
            this.clientId = clientId;
            this.pocList = pocList;
            LoadPocDependentData();
        }

        private void LoadPocDependentData()
        {
            gridSales.DataSource = DataProvider.GetClientAverageMonthlySales(clientId, pocList);
            gridPocTypes.DataSource = DataProvider.GetClientPOCList(clientId, pocList);
            LoadDistributors();
        }

        private void LoadDistributors()
        {
            // The distributors depend on both the outlets and the distribution channel chosen in
            // comboDistrChannel.
            gridDistributors.DataSource = DataProvider.GetClientDistributorList(clientId, ConvertEx.ToInt(comboDistrChannel.SelectedValue), pocList);
        }

        /// <summary> The legal name and the settlement are required; the message names the field left empty </summary>
        public ValidateMetadata ValidateData()
        {
            ValidateMetadata name = RequiredFieldRule.Validate(textName.Text, "Юридическое название");
            // The city is checked only when the name passes, so the result names the first empty
            // required field.
            return name.IsCorrect ? RequiredFieldRule.Validate(comboCity.SelectedValue, "Населенный пункт") : name;
        }

        public void GetAllFields(ClientDetailsDTO client, int clientId)
        {
            client.Id = clientId;
            client.Name = textName.Text.Trim();
            client.Address = textAddress.Text.Trim();
            client.Edrpou = textEdrpou.Text.Trim();
            client.Iin = textIin.Text.Trim();
            // Only the city is copied; region, district and settlement type serve only to narrow
            // the city list.
            client.TaxId = ConvertEx.ToInt(comboTax.SelectedValue);
            client.CityId = ConvertEx.ToInt(comboCity.SelectedValue);
            client.Bookkeeper = textBookkeeper.Text.Trim();
            client.BookkeeperPhone = textBookkeeperPhone.Text.Trim();
            client.Notes = textNotes.Text.Trim();
            client.ContactName = textContactName.Text.Trim();
            client.ContactPosition = textContactPosition.Text.Trim();
            client.ContactPhone = textContactPhone.Text.Trim();
            client.ContactMobile = textContactMobile.Text.Trim();
            client.ContactEmail = textContactEmail.Text.Trim();
        }

        public override void UpdateControlVisualState()
        {
            // Read-only access disables all requisite fields at once, while the figure grids stay
            // viewable.
            fields.Enabled = MainData.CheckAccessLevel(AccessLevelType.ReadWrite);
        }

        private void InitializeComponent()
        {
            fields = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 4, AutoSize = true, Padding = new Padding(4) };
            var group = new GroupBox { Text = Resource.CommonInfoCaption, Dock = DockStyle.Top, AutoSize = true };
            group.Controls.Add(fields);
            AddField("Юридическое название", textName = new TextBox());
            AddField("Юридический адрес", textAddress = new TextBox());
            AddField("ЕДРПОУ", textEdrpou = new TextBox());
            AddField("ИНН", textIin = new TextBox());
            AddField("Налогообложение", comboTax = new ComboBox());
            AddField("Область", comboRegion = new ComboBox());
            AddField("Район", comboDistrict = new ComboBox());
            AddField("Тип населенного пункта", comboCityType = new ComboBox());
            AddField("Населенный пункт", comboCity = new ComboBox());
            AddField("Бухгалтер", textBookkeeper = new TextBox());
            AddField("Телефон бухгалтера", textBookkeeperPhone = new TextBox());
            AddField("Контактное лицо", textContactName = new TextBox());
            AddField("Должность", textContactPosition = new TextBox());
            AddField("Телефон", textContactPhone = new TextBox());
            AddField("Мобильный", textContactMobile = new TextBox());
            AddField("E-mail", textContactEmail = new TextBox());
            AddField("Примечания", textNotes = new TextBox());

            var data = new TableLayoutPanel { Dock = DockStyle.Top, Height = 220, ColumnCount = 3, RowCount = 2 };
            for (int i = 0; i < 3; i++)
            {
                data.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3F));
            }
            data.RowStyles.Add(new RowStyle(SizeType.Absolute, 28));
            data.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            comboDistrChannel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
            data.Controls.Add(new Label { Text = "Средние продажи пива в месяц, дал", AutoSize = true }, 0, 0);
            data.Controls.Add(new Label { Text = "Типы торговых точек", AutoSize = true }, 1, 0);
            data.Controls.Add(new FlowLayoutPanel { Dock = DockStyle.Fill, Controls = { new Label { Text = "Дистрибьюторы", AutoSize = true }, comboDistrChannel } }, 2, 0);
            data.Controls.Add(gridSales = Grid(), 0, 1);
            data.Controls.Add(gridPocTypes = Grid(), 1, 1);
            data.Controls.Add(gridDistributors = Grid(), 2, 1);

            Controls.Add(data);
            Controls.Add(group);
            Size = new Size(900, 600);
        }

        private void AddField(string caption, Control editor)
        {
            // Drop-down-list style limits the combos to values from their bound lists.
            editor.Width = 220;
            if (editor is ComboBox)
            {
                ((ComboBox)editor).DropDownStyle = ComboBoxStyle.DropDownList;
            }
            // Labels and editors are added in pairs to a four-column panel, so each row holds two
            // fields.
            fields.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            fields.Controls.Add(editor);
        }

        private static GridControl Grid()
        {
            // The figure grids are read-only views of whatever the provider returns.
            var grid = new GridControl { Dock = DockStyle.Fill };
            var view = new GridView(grid);
            view.OptionsBehavior.Editable = false;
            grid.MainView = view;
            return grid;
        }
    }
}
