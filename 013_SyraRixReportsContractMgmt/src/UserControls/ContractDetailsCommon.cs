using System;
using System.Data;
using System.Windows.Forms;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.ContractMgmt.UserControls
{
    /// <summary>
    /// The "common" tab: the client, the contract number, dates, term, payment and budget settings.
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
        private string clientName;

        public ContractDetailsCommon()
        {
            InitializeComponent();
        }

        internal string ContractNumber
        {
            get { return textNumber.Text.Trim(); }
            set { textNumber.Text = value; }
        }

        internal int ContractTerm
        {
            get { return (int)numTerm.Value; }
            set { numTerm.Value = Math.Max(numTerm.Minimum, Math.Min(numTerm.Maximum, value)); }
        }

        internal string TabCaption
        {
            get { return string.Format("{0} {1}", ContractNumber, clientName); }
        }

        public override void LoadData()
        {
            if (comboPaymentSchema.DataSource == null)
            {
                BindCombo(comboPaymentSchema, DataProvider.PaymentSchemaList, "ID", "NAME");
                BindCombo(comboPaymentKind, DataProvider.PaymentTypeList, "ID", "NAME");
                BindCombo(comboBudgetType, DataProvider.BudgetTypeList, "ID", "NAME");
                BindCombo(comboBudgetOwner, DataProvider.BudgetOwnerList, "ID", "NAME");
            }

            DataTable client = DataProvider.GetDetailsClientBreif(MainData.ClientId);
            if (client != null && client.Rows.Count > 0)
            {
                clientName = ConvertEx.ToString(client.Rows[0]["NAME"]);
                labelClient.Text = string.Format("{0} ({1}), {2}", clientName, client.Rows[0]["LEGAL_NAME"], MainData.Channel);
            }

            DataTable details = MainData.ContractId > 0 ? DataProvider.GetCommonDetails(MainData.ContractId) : null;
            if (details == null || details.Rows.Count == 0)
            {
                dateSignPlanned.Value = MainData.DateSignPlanned > dateSignPlanned.MinDate ? MainData.DateSignPlanned : DateTime.Today;
                ContractTerm = MainData.ContractTerm;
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
            if ((list != null && list.CheckContractByClientExists(MainData.ClientId, ContractNumber, MainData.ContractId))
                || !DataProvider.CheckContractNo(MainData.ContractId, ContractNumber))
            {
                return Resource.ContractUniqueError;
            }

            return null;
        }

        public override void SaveData()
        {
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
            table.Rows.Add(MainData.ContractId, ContractNumber, dateSignPlanned.Value.ToString("yyyy-MM-dd"), ContractTerm, numSum.Value,
                comboPaymentSchema.SelectedValue, comboPaymentKind.SelectedValue,
                comboBudgetType.SelectedValue ?? DBNull.Value, comboBudgetOwner.SelectedValue ?? DBNull.Value);

            DataProvider.SetCommonDetails(ConvertEx.ToSqlXmlAll(table));
            MainData.DateSignPlanned = dateSignPlanned.Value.Date;
            MainData.ContractTerm = ContractTerm;
        }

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
            Controls.Add(layout);
        }

        private static void AddRow(TableLayoutPanel layout, string caption, Control editor)
        {
            layout.Controls.Add(new Label { Text = caption, AutoSize = true, Margin = new Padding(3, 6, 12, 3) });
            layout.Controls.Add(editor);
        }
    }
}
