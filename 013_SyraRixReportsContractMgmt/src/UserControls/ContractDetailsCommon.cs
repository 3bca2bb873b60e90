/*
 * Shows and edits a contract's head data and its side lists, reading everything through
 * DataProvider keyed by the shared MainData. LoadData binds the lookup combos once and refills the
 * lists. It then either copies the stored details into the editors or, for a contract without
 * stored details, seeds the date and term from MainData. ValidateData has to pass before SaveData,
 * which packs the editors into a single-row table and writes it together with the edited
 * competitor tables. Both LoadData and SaveData copy the planned date and term back into MainData,
 * and documents are handled only once the contract has an id.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.ContractMgmt.UserControls
{
    /// <summary>
    /// The "common" tab: the client, the contract number, dates, term, payment and budget settings;
    /// below them the competitors' sales and contracts (edited here), the past distributors, the
    /// outlets' equipment, the client's previous contract and the contract's documents.
    /// </summary>
    public class ContractDetailsCommon : CommonBaseControl
    {
        private Label labelClient;
        private TextBox textNumber;
        private DateTimePicker dateSignPlanned;
        private NumericUpDown numTerm;
        private NumericUpDown numSum;
        internal ComboBox comboPaymentSchema;
        internal ComboBox comboPaymentKind;
        private ComboBox comboBudgetType;
        private ComboBox comboBudgetOwner;
        /// <summary>
        /// Filled from the client brief in LoadData and used by TabCaption; it stays null until a
        /// brief with at least one row has been loaded.
        /// </summary>
        private string clientName;
        private GridControl gridCompetitorSales;
        private GridControl gridDistributors;
        private GridControl gridEquipment;
        private GridControl gridPrevious;
        private GridControl gridCompetitors;
        private GridControl gridDocuments;
        internal GridView viewCompetitors;
        internal GridView viewDocuments;
        /// <summary>
        /// Gives the brand for each new competitor row; its items are the competitor list bound in
        /// LoadData.
        /// </summary>
        internal ComboBox comboBrand;

        public ContractDetailsCommon()
        {
            InitializeComponent();
        }

        internal string ContractNumber
        {
            // Trimmed, so a number of only spaces counts as empty in ValidateData and is saved
            // without surrounding spaces.
            get { return textNumber.Text.Trim(); }
            set { textNumber.Text = value; }
        }

        internal int ContractTerm
        {
            get { return (int)numTerm.Value; }
            // Clamped to the picker's range, 1 to 60 as set in InitializeComponent, because
            // assigning a Value outside it throws; a stored length of 0 shows as 1 and 75 as 60.
            set { numTerm.Value = Math.Max(numTerm.Minimum, Math.Min(numTerm.Maximum, value)); }
        }

        /// <summary>
        /// Null until LoadData has bound a DataTable to the grid; SaveData skips the write while it
        /// is null, as it does for Competitors.
        /// </summary>
        internal DataTable CompetitorSales
        {
            get { return gridCompetitorSales.DataSource as DataTable; }
        }

        internal DataTable Competitors
        {
            get { return gridCompetitors.DataSource as DataTable; }
        }

        internal DataTable Documents
        {
            get { return gridDocuments.DataSource as DataTable; }
        }

        internal string TabCaption
        {
            // For number "A-17" and client "Kiosk" this gives "A-17 Kiosk"; before a client is
            // loaded the name part is empty.
            get { return string.Format("{0} {1}", ContractNumber, clientName); }
        }

        public override void LoadData()
        {
            // When the payment schema combo already has a data source, the lookup lists are not
            // fetched again, so reloads only refresh the selections.
            if (comboPaymentSchema.DataSource == null)
            {
                BindCombo(comboPaymentSchema, DataProvider.PaymentSchemaList, "ID", "NAME");
                BindCombo(comboPaymentKind, DataProvider.PaymentTypeList, "ID", "NAME");
                BindCombo(comboBudgetType, DataProvider.BudgetTypeList, "ID", "NAME");
                BindCombo(comboBudgetOwner, DataProvider.BudgetOwnerList, "ID", "NAME");
                BindCombo(comboBrand, DataProvider.CompetitorList, "ID", "NAME");
            }

            // An unsaved contract has no outlets stored yet, so its lists stay empty until it is saved.
            gridCompetitorSales.DataSource = DataProvider.GetDetailsSalesAvg(MainData.ContractId, string.Empty, true);
            gridDistributors.DataSource = DataProvider.GetDetailsDistributorList(MainData.ContractId, string.Empty, (int)MainData.Channel);
            gridEquipment.DataSource = DataProvider.GetDetailsPOCList(MainData.ContractId, string.Empty);
            // The previous contract is looked up by client, and the current contract id is passed
            // along.
            gridPrevious.DataSource = DataProvider.GePreviousContract(MainData.ClientId, MainData.ContractId);
            gridCompetitors.DataSource = DataProvider.GetCompetitors(MainData.ContractId);
            LoadDocuments();

            // The label joins name, legal name in brackets and channel, such as "Kiosk (Kiosk
            // LLC), Retail"; a brief without rows leaves the label and clientName as they were.
            DataTable client = DataProvider.GetDetailsClientBreif(MainData.ClientId);
            if (client != null && client.Rows.Count > 0)
            {
                clientName = ConvertEx.ToString(client.Rows[0]["NAME"]);
                labelClient.Text = string.Format("{0} ({1}), {2}", clientName, client.Rows[0]["LEGAL_NAME"], MainData.Channel);
            }

            // A contract without an id is not queried, so it takes the early branch below just as
            // a stored contract without a details row does.
            DataTable details = MainData.ContractId > 0 ? DataProvider.GetCommonDetails(MainData.ContractId) : null;
            if (details == null || details.Rows.Count == 0)
            {
                // A planned date not later than the picker's MinDate, such as a default DateTime,
                // is replaced by today, since the picker rejects dates below MinDate.
                dateSignPlanned.Value = MainData.DateSignPlanned > dateSignPlanned.MinDate ? MainData.DateSignPlanned : DateTime.Today;
                ContractTerm = MainData.ContractTerm;
                // Returning here leaves the number, sum and combos as an earlier load set them.
                return;
            }

            DataRow row = details.Rows[0];
            ContractNumber = ConvertEx.ToString(row["CONTRACT_NUM"]);
            dateSignPlanned.Value = ConvertEx.ToDateTime(row["PLANNED_SIGN_DATE"]);
            ContractTerm = ConvertEx.ToInt(row["CONTRACT_LENGTH"]);
            numSum.Value = ConvertEx.ToDecimal(row["CONTRACT_SUM"]);
            comboPaymentSchema.SelectedValue = row["PAYMENT_SCHEMA_ID"];
            comboPaymentKind.SelectedValue = row["PAYMENT_KIND_ID"];
            comboBudgetType.SelectedValue = row["BUDGET_TYPE_ID"];
            comboBudgetOwner.SelectedValue = row["BUDGET_OWNER_ID"];
            // The loaded date (time part dropped) and term are copied back so that other tabs
            // reading MainData see them.
            MainData.DateSignPlanned = dateSignPlanned.Value.Date;
            MainData.ContractTerm = ContractTerm;
        }

        /// <summary>
        /// Number, payment schema and kind are required; the number must be unique for the client
        /// in the list and in the data base.
        /// </summary>
        public override string ValidateData()
        {
            if (ContractNumber.Length == 0 || comboPaymentSchema.SelectedValue == null || comboPaymentKind.SelectedValue == null)
            {
                return Resource.InvalidCommonTabRequiredFields;
            }

            ContractListTab list = ContractListTab.ContractList;
            // A true from the open contract list or a false from CheckContractNo refuses the
            // number; the list is only asked when one is open, and the current contract id goes to
            // both checks.
            if ((list != null && list.CheckContractByClientExists(MainData.ClientId, ContractNumber, MainData.ContractId))
                || !DataProvider.CheckContractNo(MainData.ContractId, ContractNumber))
            {
                return Resource.ContractUniqueError;
            }

            return null;
        }

        public override void SaveData()
        {
            // The single row is built with fixed column names and types; the date travels as a
            // yyyy-MM-dd string rather than as a DateTime.
            var table = new DataTable("row");
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("CONTRACT_NUM", typeof(string));
            table.Columns.Add("PLANNED_SIGN_DATE", typeof(string));
            table.Columns.Add("CONTRACT_LENGTH", typeof(int));
            table.Columns.Add("CONTRACT_SUM", typeof(decimal));
            table.Columns.Add("PAYMENT_SCHEMA_ID", typeof(int));
            table.Columns.Add("PAYMENT_KIND_ID", typeof(int));
            table.Columns.Add("BUDGET_TYPE_ID", typeof(int));
            table.Columns.Add("BUDGET_OWNER_ID", typeof(int));
            // Schema and kind are passed as selected, because ValidateData required them, while
            // empty budget selections are written as DBNull.
            table.Rows.Add(MainData.ContractId, ContractNumber, dateSignPlanned.Value.ToString("yyyy-MM-dd"), ContractTerm, numSum.Value,
                comboPaymentSchema.SelectedValue, comboPaymentKind.SelectedValue,
                comboBudgetType.SelectedValue ?? DBNull.Value, comboBudgetOwner.SelectedValue ?? DBNull.Value);

            // The header row is written first, and the competitor tables follow, each only when
            // its grid holds a DataTable.
            DataProvider.SetCommonDetails(ConvertEx.ToSqlXmlAll(table));
            if (CompetitorSales != null)
            {
                // Only the ID and AVG_DAL columns are sent, so other columns of the sales grid are
                // display only.
                DataProvider.SetDetailsSalesAvgCompetitors(MainData.ContractId, ConvertEx.ToSqlXml(CompetitorSales, new[] { "ID", "AVG_DAL" }));
            }
            if (Competitors != null)
            {
                // Only the rows returned by Alive are sent, with four columns; BRAND_NAME, which
                // is set for new rows, is not among them.
                DataProvider.SetCompetitors(MainData.ContractId, ConvertEx.ToSqlXml(Alive(Competitors), new[] { "BRAND_ID", "CONTRACT_END", "BONUS_SUM", "DESCRIPTION" }));
            }
            MainData.DateSignPlanned = dateSignPlanned.Value.Date;
            MainData.ContractTerm = ContractTerm;
        }

        private void LoadDocuments()
        {
            // Without an id the grid is cleared, which is why documents can be added only after
            // the first save.
            gridDocuments.DataSource = MainData.ContractId > 0 ? DataProvider.GetPhotoList(MainData.ContractId) : null;
        }

        /// <summary> Stores a file as a document of the saved contract </summary>
        internal bool UploadDocument(string path)
        {
            // Returns false without calling the data base for an unsaved contract or a missing
            // file; otherwise the whole file is read into memory and stored under its bare file
            // name.
            if (MainData.ContractId <= 0 || !File.Exists(path))
            {
                return false;
            }
            int id = DataProvider.InsertFile(MainData.ContractId, Path.GetFileName(path), File.ReadAllBytes(path));
            // The list is reloaded even when InsertFile gave no id, and the result is true only
            // for a positive id.
            LoadDocuments();
            return id > 0;
        }

        /// <summary> Writes the focused document to a file </summary>
        internal bool DownloadDocument(string path)
        {
            // Works on the focused row; with no focused row or no stored bytes nothing is written
            // and false is returned, and an existing file at path is overwritten.
            DataRow row = viewDocuments.GetDataRow(viewDocuments.FocusedRowHandle);
            byte[] data = row == null ? null : DataProvider.GetPhoto(ConvertEx.ToInt(row["BINARYDATA_ID"]));
            if (data == null)
            {
                return false;
            }
            File.WriteAllBytes(path, data);
            return true;
        }

        internal void DeleteDocument()
        {
            DataRow row = viewDocuments.GetDataRow(viewDocuments.FocusedRowHandle);
            // Nothing happens without a focused row or when the user does not answer Yes; the
            // prompt names the document.
            if (row != null && XtraMessageBox.Show(string.Format(Resource.ConfirmDeleteDoc, row["BINARYDATA_NAME"]), Application.ProductName,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                DataProvider.DeleteFile(ConvertEx.ToInt(row["BINARYDATA_ID"]));
                LoadDocuments();
            }
        }

        private void Upload()
        {
            using (var dialog = new OpenFileDialog { Title = Resource.UploadDocTitle })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    UploadDocument(dialog.FileName);
                }
            }
        }

        private void Download()
        {
            DataRow row = viewDocuments.GetDataRow(viewDocuments.FocusedRowHandle);
            if (row == null)
            {
                return;
            }
            // The save dialog proposes the stored document name; with no focused row no dialog is
            // shown.
            using (var dialog = new SaveFileDialog { Title = Resource.DownloadDocTitle, FileName = Convert.ToString(row["BINARYDATA_NAME"]) })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    DownloadDocument(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Adding pages (Fill) before layout (Top) makes the top layout dock first, so the tabs
        /// take the rest. Only the sales grid is made editable. A new competitor row takes its
        /// brand id and name from comboBrand, its end date from the planned sign date, and a zero
        /// bonus. The document buttons sit docked at the bottom of their page.
        /// </summary>
        private void InitializeComponent()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            labelClient = new Label { AutoSize = true };
            textNumber = new TextBox { Width = 200 };
            dateSignPlanned = new DateTimePicker { Width = 120, Format = DateTimePickerFormat.Short };
            numTerm = new NumericUpDown { Width = 60, Minimum = 1, Maximum = 60, Value = 12 };
            numSum = new NumericUpDown { Width = 120, Maximum = 1000000000, DecimalPlaces = 2 };
            comboPaymentSchema = new ComboBox { Width = 200 };
            comboPaymentKind = new ComboBox { Width = 200 };
            comboBudgetType = new ComboBox { Width = 200 };
            comboBudgetOwner = new ComboBox { Width = 200 };

            AddRow(layout, Resource.LegalClientName, labelClient);
            AddRow(layout, Resource.ContractNum + " *", textNumber);
            AddRow(layout, Resource.ContractDateSigned, dateSignPlanned);
            AddRow(layout, Resource.ContractTerm, numTerm);
            AddRow(layout, Resource.ContractSum, numSum);
            AddRow(layout, "Схема оплаты *", comboPaymentSchema);
            AddRow(layout, "Вид оплаты *", comboPaymentKind);
            AddRow(layout, Resource.LabelIsNotBudget, comboBudgetType);
            AddRow(layout, Resource.ContractBudget, comboBudgetOwner);

            var pages = new TabControl { Dock = DockStyle.Fill };
            GridView view;
            gridCompetitorSales = CreateList(AddPage(pages, "Продажи конкурентов"), "Средние продажи конкурентов, дал/мес", out view);
            view.OptionsBehavior.Editable = true;
            gridDistributors = CreateList(AddPage(pages, "Дистрибьюторы"), "Поставки в ТТ договора", out view);
            gridEquipment = CreateList(AddPage(pages, "Оборудование ТТ"), "Оборудование в ТТ договора", out view);
            gridPrevious = CreateList(AddPage(pages, "Предыдущий договор"), "Предыдущий договор клиента", out view);
            comboBrand = new ComboBox { Width = 150 };
            gridCompetitors = CreateList(AddPage(pages, "Конкуренты"), "Договоры конкурентов с клиентом", out viewCompetitors, row =>
            {
                row["BRAND_ID"] = comboBrand.SelectedValue;
                row["BRAND_NAME"] = comboBrand.Text;
                row["CONTRACT_END"] = dateSignPlanned.Value.Date;
                row["BONUS_SUM"] = 0m;
            }, comboBrand);
            TabPage documents = AddPage(pages, "Документы");
            gridDocuments = CreateList(documents, "Документы и фото договора", out viewDocuments);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
            var buttonUpload = new SimpleButton { Text = "Загрузить...", Width = 100 };
            buttonUpload.Click += (s, e) => Upload();
            var buttonDownload = new SimpleButton { Text = "Сохранить как...", Width = 120 };
            buttonDownload.Click += (s, e) => Download();
            var buttonDelete = new SimpleButton { Text = "Удалить", Width = 90 };
            buttonDelete.Click += (s, e) => DeleteDocument();
            buttons.Controls.AddRange(new Control[] { buttonUpload, buttonDownload, buttonDelete });
            documents.Controls.Add(buttons);

            Controls.Add(pages);
            Controls.Add(layout);
        }

        private static TabPage AddPage(TabControl pages, string caption)
        {
            var page = new TabPage(caption);
            pages.TabPages.Add(page);
            return page;
        }

        /// <summary>
        /// Each call fills both cells of one row of the two-column layout, caption first, so
        /// captions land in the left column and editors in the right.
        /// </summary>
        private static void AddRow(TableLayoutPanel layout, string caption, Control editor)
        {
            layout.Controls.Add(new Label { Text = caption, AutoSize = true, Margin = new Padding(3, 6, 12, 3) });
            layout.Controls.Add(editor);
        }
    }
}
