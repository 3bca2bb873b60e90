/*
 * Runs the client management module 1121 inside a real form. xUnit builds a new instance for each
 * test, and the constructor shows the module and starts a timer that records and closes every
 * message box. Tests reach the client list through the first tab, open client cards with
 * OpenDetails, and reach private parts of a card by reflection through Field and Call. Effects in
 * the database are checked with Scalar queries. Order within a test matters, because saving,
 * removing outlets and deleting all act on the client the card currently holds.
 */
extern alias ContractMgmtClients;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ContractMgmtClients::SyraRix.Reports.ContractMgmtClients;
using Ixvonex.Reports.DataAccess;
using Xunit;

namespace Tests
{
    /// <summary>ContractMgmtClients module (part 012): client list, client card tabs, outlets and saving, against the database stand-in.</summary>
    [Collection("Database")]
    public class ContractMgmtClientsTests : IDisposable
    {
        private readonly Form form = new Form { Width = 1100, Height = 750 };
        /// <summary>
        /// Titles of the dismissed message boxes; tests count them to learn how many messages were
        /// raised.
        /// </summary>
        private readonly List<string> boxes = new List<string>();
        private readonly Timer dismisser = new Timer { Interval = 100 };
        private readonly ContractMgmtClientsUI ui = new ContractMgmtClientsUI();

        public ContractMgmtClientsTests(DatabaseFixture db)
        {
            // Message boxes are counted and answered "yes", so that none waits for a user.
            dismisser.Tick += (s, e) =>
            {
                // Every modal form other than the host is answered with Yes and closed. ToList
                // takes a copy first, because closing a form changes OpenForms.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Modal).ToList())
                {
                    boxes.Add(box.Text);
                    box.DialogResult = DialogResult.Yes;
                    box.Close();
                }
            };
            dismisser.Start();
            // ShowUI must return 0 before the report control is docked in the form and shown.
            Assert.Equal(0, ui.ShowUI(1121, "Клиенты"));
            ui.ReportControl.Dock = DockStyle.Fill;
            form.Controls.Add(ui.ReportControl);
            form.Show();
        }

        public void Dispose()
        {
            // Disposing the timer first stops dismissing before the host form goes away.
            dismisser.Dispose();
            form.Dispose();
        }

        private ClientListControl List
        {
            // The client list is the content of the report control's first tab page.
            get { return ((ClientListTab)((Ixvonex.Reports.BaseReportControl.BaseReportUserControl)ui.ReportControl).TabControl.TabPages.First()).Content; }
        }

        private ClientDetailsControl Open(string legalName)
        {
            // The name is placed between single quotes in a DataTable filter, so it must contain
            // none; [0] throws if no client has the name.
            DataRow row = List.ClientList.Select("LEGAL_NAME = '" + legalName + "'")[0];
            return List.OpenDetails((int)row["ID"], legalName);
        }

        private static T Field<T>(object owner, string name)
        {
            // Looks up a non-public instance field on the runtime type; an unknown name gives a
            // null FieldInfo and the call throws.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static void Call(object owner, string name)
        {
            owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, null);
        }

        private static object Scalar(string sql)
        {
            return DataAccessLayer.ExecuteScalarQuery(sql);
        }

        private static string[] Shown(ClientListControl list)
        {
            // Reads the DataView bound to the grid, so the names reflect the channel and search
            // filters currently applied.
            return ((DataView)list.GridControl.DataSource).Cast<DataRowView>().Select(r => (string)r["LEGAL_NAME"]).ToArray();
        }

        [Fact]
        public void ClientListIsFilteredAndHighlightsContractsEndingInThePeriod()
        {
            ClientListControl list = List;
            Assert.True(list.ClientList.Rows.Count >= 4);
            // Channel 2 leaves a single client. Channel 0 lifts the channel filter, and the
            // lowercase search text still matches a name that starts with a capital, so the search
            // ignores case.
            list.comboChannel.SelectedValue = 2;
            Assert.Equal(new[] { "ООО Продукты-24" }, Shown(list));
            list.comboChannel.SelectedValue = 0;
            list.textSearch.Text = "волг";
            Assert.Equal(new[] { "ИП Волгин В.В." }, Shown(list));
            list.textSearch.Text = string.Empty;

            // Contract 1 (client "ООО Пинта") runs till 2024-07-31; contract 2 till 2024-05-31; client 4's contract is closed.
            list.dateFrom.Value = new DateTime(2024, 7, 1);
            list.dateTo.Value = new DateTime(2024, 8, 31);
            // ApplyHighlighting returns true for a valid period; a row counts as highlighted when
            // the view returns a format-condition appearance for its handle.
            Assert.True(list.ApplyHighlighting());
            var highlighted = Enumerable.Range(0, list.gridView.RowCount)
                .Where(h => list.gridView.GetFormatConditionAppearance(h) != null).Select(h => (string)list.gridView.GetDataRow(h)["LEGAL_NAME"]).ToList();
            Assert.Contains("ООО Пинта", highlighted);
            Assert.DoesNotContain("ООО Продукты-24", highlighted);
            Assert.DoesNotContain("АО Южный", highlighted);
        }

        [Fact]
        public void HighlightingPeriodEndingBeforeItStartsIsRefused()
        {
            ClientListControl list = List;
            list.dateFrom.Value = new DateTime(2024, 8, 1);
            list.dateTo.Value = new DateTime(2024, 7, 1);
            // A period whose end comes before its start is refused with false.
            Assert.False(list.ApplyHighlighting());
            // DoEvents lets pending timer ticks run so the message box is recorded before boxes is
            // counted.
            Application.DoEvents();
            Assert.Single(boxes);
        }

        [Fact]
        public void ClientCardShowsCommonDataAddressesContractsAndHistory()
        {
            ClientDetailsControl card = Open("ООО Пинта");
            ClientDetailsCommon common = Field<ClientDetailsCommon>(card, "controlCommon");
            Assert.Equal("12345678", common.textEdrpou.Text);
            Assert.Equal(111, common.comboCity.SelectedValue);
            Assert.Equal(71, common.comboDistrict.SelectedValue);
            // Average monthly sales of the client's outlets 5001-5003, 5009: light beer (90+60+80 in Feb, 100+70+85+40 in Mar) / 2 months.
            DataRow light = ((DataTable)common.gridSales.DataSource).Select("BRAND = 'Светлое'")[0];
            // The expected 262.5 is (230 + 295) / 2: the February and March totals of light beer
            // over two months.
            Assert.Equal(262.5m, light["AVG_DAL"]);
            Assert.Equal(4, ((DataTable)common.gridDistributors.DataSource).Rows[0]["OUTLETS_COUNT"]);

            Assert.Equal(4, Field<ClientDetailsAddresses>(card, "controlAddresses").Addresses.Rows.Count);
            ClientDetailsContracts contracts = Field<ClientDetailsContracts>(card, "controlContracts");
            Assert.Equal(1, contracts.ContractsCount);
            Assert.Equal(6, ((DataTable)contracts.gridSales.DataSource).Rows.Count);
            Assert.Equal(38000m, ((DataTable)contracts.gridEfficiency.DataSource).Rows[0]["INVESTMENTS"]);
            Assert.Equal(4, ((DataTable)Field<ClientDetailsHistory>(card, "controlHistory").gridControl.DataSource).Rows.Count);
            // A client with contracts in force can't be removed.
            Assert.False(Field<DevExpress.XtraBars.BarButtonItem>(card, "barButtonRemove").Enabled);
        }

        [Fact]
        public void NewClientTakesItsFirstOutletsRequisitesAndIsSavedChangedAndDeleted()
        {
            // Id 0 opens an empty card for a new client.
            ClientDetailsControl card = List.OpenDetails(0, "Новый клиент");
            ClientDetailsAddresses addresses = Field<ClientDetailsAddresses>(card, "controlAddresses");
            ClientDetailsCommon common = Field<ClientDetailsCommon>(card, "controlCommon");
            // Adding the first outlet fills the client's name and city from that outlet's
            // requisites.
            addresses.AddOutlets("5010");
            Assert.Equal("ООО Уют", common.textName.Text);
            Assert.Equal(113, common.comboCity.SelectedValue);

            // Saving assigns a positive ClientId, links outlet 5010 to it, stores channel 1 and
            // adds the client to the list, after which the remove button is enabled.
            Call(card, "SaveClient");
            Assert.True(card.ClientId > 0);
            Assert.Equal((long)card.ClientId, Convert.ToInt64(Scalar("SELECT CLIENT_ID FROM CM_Outlet WHERE OL_ID = 5010")));
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT CHANNEL_ID FROM CM_Client WHERE ID = " + card.ClientId)));
            Assert.Contains("ООО Уют", List.ClientList.Rows.Cast<DataRow>().Select(r => (string)r["LEGAL_NAME"]));
            Assert.True(Field<DevExpress.XtraBars.BarButtonItem>(card, "barButtonRemove").Enabled);

            // Outlet 5011 is added and the focused first row, outlet 5010, is removed; the second
            // save unlinks 5010 and links 5011.
            addresses.AddOutlets("5011");
            addresses.gridView.FocusedRowHandle = 0;
            addresses.RemoveFocusedOutlet();
            Call(card, "SaveClient");
            // Scalar may return null or DBNull for an empty value, so both are folded into DBNull
            // before comparing.
            Assert.Equal(DBNull.Value, Scalar("SELECT CLIENT_ID FROM CM_Outlet WHERE OL_ID = 5010") ?? DBNull.Value);
            Assert.Equal((long)card.ClientId, Convert.ToInt64(Scalar("SELECT CLIENT_ID FROM CM_Outlet WHERE OL_ID = 5011")));

            // The id is kept before deleting; deleting removes the client row and unlinks its
            // remaining outlet.
            int id = card.ClientId;
            Call(card, "DeleteClient");
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM CM_Client WHERE ID = " + id)));
            Assert.Equal(DBNull.Value, Scalar("SELECT CLIENT_ID FROM CM_Outlet WHERE OL_ID = 5011") ?? DBNull.Value);
        }

        [Fact]
        public void ClientWithoutOutletsOrWithTakenNameIsNotSaved()
        {
            // The client count is taken first so it can be checked unchanged at the end.
            long clients = Convert.ToInt64(Scalar("SELECT COUNT(*) FROM CM_Client"));
            ClientDetailsControl card = List.OpenDetails(0, "Новый клиент");
            // The first save, with no outlets, is refused with a message.
            Call(card, "SaveClient");

            // Outlets are given as a comma-separated list. 99999 is unknown and the name belongs
            // to another client, and each of these problems raises its own message.
            Field<ClientDetailsAddresses>(card, "controlAddresses").AddOutlets("5012, 99999");
            Field<ClientDetailsCommon>(card, "controlCommon").textName.Text = "ООО Пинта";
            Call(card, "SaveClient");
            Application.DoEvents();
            Assert.Equal(clients, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM CM_Client")));
            Assert.Equal(DBNull.Value, Scalar("SELECT CLIENT_ID FROM CM_Outlet WHERE OL_ID = 5012") ?? DBNull.Value);
            // Invalid fields, unknown outlet 99999, name taken.
            Assert.Equal(3, boxes.Count);
        }

        [Fact]
        public void OutletOfAnotherClientIsNotGiven()
        {
            ClientDetailsControl card = Open("ООО Пинта");
            ClientDetailsAddresses addresses = Field<ClientDetailsAddresses>(card, "controlAddresses");
            addresses.AddOutlets("5004");
            Assert.Equal(5, addresses.Addresses.Rows.Count);
            // Outlet 5004 enters the card's list, making 5 rows, but SaveData refuses it and the
            // database still links the outlet to client 2.
            Assert.False(addresses.SaveData(card.ClientId));
            Assert.Equal(2L, Convert.ToInt64(Scalar("SELECT CLIENT_ID FROM CM_Outlet WHERE OL_ID = 5004")));
        }
    }
}
