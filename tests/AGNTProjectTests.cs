/*
 * Drives the agent project module end to end through its UI entry point. Each test opens the
 * control, edits the DataTables bound to its grids or calls its load and save methods, then reads
 * the database back through DataProvider to see what was stored. Messages meant for the user are
 * routed through the static AgntProjectControl.Message hook into a list kept for each test, so
 * refusals can be asserted instead of shown. Tests that change stored data either restore it or
 * keep their edits away from the rows the read tests check. The Database collection makes xUnit
 * run these tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ixvonex.Reports.DataAccess;
using SyraRix.Reports.AGNTProject;
using SyraRix.Reports.AGNTProject.DataAccess;
using SyraRix.Reports.AGNTProject.Models;
using SyraRix.Reports.AGNTProject.Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// AGNTProject module (part 007) from its start class against the database stand-in. Edits of
    /// settings go to April (period 4), employee and payment edits to Russia in March (period 3); the
    /// reads check Kazakhstan in March, which no test changes.
    /// </summary>
    [Collection("Database")]
    public class AGNTProjectTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so this list starts empty in every test
        /// and holds only the messages that test produced.
        /// </summary>
        private readonly List<string> _messages = new List<string>();

        public AGNTProjectTests()
        {
            // Message is a static hook; pointing it at this instance's list makes the current test
            // collect every message the control would otherwise show.
            AgntProjectControl.Message = _messages.Add;
            // Resets the access state before each test, so a state left by an earlier test, such
            // as the login switch, does not carry over.
            AccessToApp.ResetAccess();
        }

        /// <summary>
        /// Opens the module as the host does, then points it at one period and country and loads
        /// the grids; LoadData must return true or the test stops here.
        /// </summary>
        private static AgntProjectControl Open(int periodId, int countryId)
        {
            var ui = new AgntProjectUI();
            // ShowUI returns 0 when the tool opens; the login test expects 1 when access is
            // refused.
            Assert.Equal(0, ui.ShowUI(7, "Агентский проект"));
            var control = (AgntProjectControl)ui.ReportControl;
            // The period is set before the country because setting the period alone changes the
            // current country and region list, as the start test shows; the other order would lose
            // the chosen country.
            control.CurrentPeriod = new Period { Id = periodId };
            control.CurrentCountry = new Country { Id = countryId };
            Assert.True(control.LoadData());
            return control;
        }

        /// <summary>
        /// The cast throws if a grid is bound to anything but a DataTable; edits made on this table
        /// are what the save methods are then checked against.
        /// </summary>
        private static DataTable Table(DataGridView grid)
        {
            return (DataTable)grid.DataSource;
        }

        private static DataRow Row(DataTable table, string column, object value)
        {
            // Single throws when no row or more than one row matches, so each lookup also asserts
            // the value is unique; Equals compares boxed values, so the type must match too: 10L
            // finds a long column value 10, while the int 10 would not.
            return table.Rows.Cast<DataRow>().Single(r => r[column].Equals(value));
        }

        [Fact]
        public void StartShowsTheLastOpenPeriodWithItsCountriesAndRegions()
        {
            // Without Open, the control keeps the period and country it picked for itself at
            // start, which is what this test reads.
            var ui = new AgntProjectUI();
            Assert.Equal(0, ui.ShowUI(7, "Агентский проект"));
            var control = (AgntProjectControl)ui.ReportControl;

            Assert.Equal("Апрель 2024", control.CurrentPeriod.Name);
            Assert.Equal("Россия", control.CurrentCountry.Name);
            Assert.Equal("11,12,13", control.RegionIdList);
            // The test login may edit, so every edit button starts enabled.
            Assert.All(control.EditButtons, b => Assert.True(b.Enabled));

            // Changing only the period moves the country and the region list to those of the new
            // period.
            control.CurrentPeriod = new Period { Id = 3 };
            Assert.Equal("Казахстан", control.CurrentCountry.Name);
            Assert.Equal("21,22", control.RegionIdList);
        }

        [Fact]
        public void LoadFillsEmployeesPaymentsSettingsAndCostsOfTheChosenRegions()
        {
            var control = Open(3, 2);

            // Each grid is filtered to the loaded period and country: one employee and one partner
            // payment here.
            Assert.Equal(new[] { 2001 }, Table(control.EmployeesGrid).Rows.Cast<DataRow>().Select(r => (int)r["Sector_id"]));
            Assert.Equal(new[] { 5L }, Table(control.PaymentsGrid).Rows.Cast<DataRow>().Select(r => (long)r["paymentPartner_id"]));
            // The settings grid may hold rows of other countries, so only the rows named for this
            // country are counted.
            Assert.Equal(2, Table(control.CountrySettingsGrid).Rows.Cast<DataRow>().Count(r => (string)r["Country_name"] == "Казахстан"));

            // Forecast with the default 10 % bonus: salary 300000, fuel 1800 km * 9 l/100 km * 250, payments 90000.
            var forecast = Row(Table(control.CostGrid), "Region_name", "Алматы");
            // Fuel: 1800 * 9 / 100 = 162 l, times 250 = 40500; bonus: 10 % of 300000 = 30000.
            Assert.Equal(40500m, forecast["Fuel"]);
            Assert.Equal(30000m, forecast["Bonus"]);
            // The total is the sum of the parts: 300000 + 40500 + 30000 + 90000 = 460500.
            Assert.Equal(460500m, forecast["Total"]);

            // Fact: fixed part paid, fuel and payments; Kazakhstan's variable part percent is switched off.
            control.LoadCosts(false);
            // The table is fetched from the grid again after LoadCosts(false), so the asserts read
            // the fact figures.
            var fact = Row(Table(control.CostGrid), "Region_name", "Алматы");
            Assert.Equal(0m, fact["VariablePart"]);
            // Without bonus and variable part: 300000 + 40500 + 90000 = 430500.
            Assert.Equal(430500m, fact["Total"]);
        }

        [Fact]
        public void PeriodStatusButtonClosesAndReopensThePeriod()
        {
            var control = Open(4, 1);
            // The finally block switches the status back even when an assert fails, so later tests
            // still find period 4 open.
            try
            {
                // SwitchPeriodStatus toggles: the first call closes the open period and the second
                // reopens it.
                control.SwitchPeriodStatus();
                Assert.Equal(AgntProjectControl.PeriodClosed, DataProvider.GetPeriodStatus(4));
                // April closed: the last open period up to April is March.
                Assert.Equal(new DateTime(2024, 3, 1), DataProvider.LastOpenPeriod(4));
            }
            finally
            {
                control.SwitchPeriodStatus();
            }
            // Checked after the finally block, so a failing switch back shows up here.
            Assert.Equal(AgntProjectControl.PeriodOpen, DataProvider.GetPeriodStatus(4));
        }

        [Fact]
        public void SettingsSaveAddsChangesAndSwitchesItemsOffAndOn()
        {
            var control = Open(4, 1);
            var limits = Table(control.LimitsGrid);
            // A new limit row: a null id so the database assigns one, then name, value and active
            // flag in the table's column order.
            limits.Rows.Add(DBNull.Value, "Food", 2000L, true);
            Row(limits, "limits_id", 10L)["value"] = 350L;
            // Switching a limit off changes only its flag; the row stays in the table.
            Row(limits, "limits_id", 12L)["isActive"] = false;
            var settings = Table(control.CountrySettingsGrid);
            Row(settings, "countrySettings_id", 5L)["value"] = 57m;
            // A new payment type with a null id and the active flag set.
            Table(control.PaymentTypesGrid).Rows.Add(DBNull.Value, "Топливо", true);

            control.SaveSettings();

            // No message means every edit passed the checks before saving.
            Assert.Empty(_messages);
            var saved = DataProvider.GetCostsLimits(4).Tables[0];
            // The new limit has no known id, so it is found by its value, which must be unique
            // among the period's limits.
            Assert.True((bool)Row(saved, "value", 2000L)["isActive"]);
            Assert.Equal(350L, Row(saved, "limits_id", 10L)["value"]);
            Assert.False((bool)Row(saved, "limits_id", 12L)["isActive"]);
            Assert.Equal(57m, Row(DataProvider.GetCountrySettings(4).Tables[0], "countrySettings_id", 5L)["value"]);
            Assert.True((bool)Row(DataProvider.GetAgentPaymentTypes(), "typeAgentPayment", "Топливо")["isActive"]);

            // Switched off, a bonus keeps no value; switched on again it takes the one entered.
            control.LoadData();
            Row(Table(control.BonusGrid), "Bonus_id", 5L)["isActive"] = false;
            control.SaveSettings();
            Assert.Equal(DBNull.Value, Row(DataProvider.GetBonusAmount(4).Tables[0], "Bonus_id", 5L)["value"]);
        }

        [Fact]
        public void NewLimitEqualToAnActiveOneIsNotAddedTwice()
        {
            var control = Open(4, 1);
            // Counts the stored limits first, so the check does not depend on how many the data
            // set holds.
            int before = DataProvider.GetCostsLimits(4).Tables[0].Rows.Count;
            // Food 1500 equals a limit already active in period 4, so the save must refuse it.
            Table(control.LimitsGrid).Rows.Add(DBNull.Value, "Food", 1500L, true);

            control.SaveSettings();

            // The exact text is compared, and no other message may appear.
            Assert.Equal(new[] { "Лимит Food = 1500 уже есть" }, _messages);
            Assert.Equal(before, DataProvider.GetCostsLimits(4).Tables[0].Rows.Count);
        }

        [Fact]
        public void EmptiedCountrySettingIsShownAndNotSaved()
        {
            var control = Open(3, 1);
            var settings = Table(control.CountrySettingsGrid);
            // Keeps the stored value to compare with after the refused save.
            object before = Row(settings, "countrySettings_id", 2L)["value"];
            Row(settings, "countrySettings_id", 2L)["value"] = DBNull.Value;

            control.SaveSettings();

            // One message reports the empty value; its text is not checked here.
            Assert.Single(_messages);
            // The stored value is unchanged, so an emptied setting is reported and skipped rather
            // than written as null.
            Assert.Equal(before, Row(DataProvider.GetCountrySettings(3).Tables[0], "countrySettings_id", 2L)["value"]);
        }

        [Fact]
        public void TakenPaymentTypeNameIsRefused()
        {
            var control = Open(4, 1);
            // This name already exists as a payment type, so adding it again must be refused.
            Table(control.PaymentTypesGrid).Rows.Add(DBNull.Value, "Аренда транспорта", true);

            control.SaveSettings();

            // Assert.Single also fails if a second message appears; StartsWith leaves the rest of
            // the text free.
            Assert.StartsWith("Тип выплаты \"Аренда транспорта\" уже есть", Assert.Single(_messages));
            // Exactly one type keeps the name, so the refused row was not inserted.
            Assert.Single(DataProvider.GetAgentPaymentTypes().Rows.Cast<DataRow>(), r => (string)r["typeAgentPayment"] == "Аренда транспорта");
        }

        [Fact]
        public void EmployeesSaveStoresEditedRowsAndReportsRefusedOnes()
        {
            var control = Open(3, 1);
            var employees = Table(control.EmployeesGrid);
            // Find uses the table's two-column primary key; the second value, 3, matches the
            // period opened.
            var petrov = employees.Rows.Find(new object[] { 1002, 3 });
            petrov["Salary1"] = 52000m;
            petrov["FoodCompensation_LimitID"] = 5L;
            // Three fields of one row change together, to check that they all reach the database
            // in one save.
            petrov["WorkSchema"] = 2;
            // More days worked than working days: the database refuses the row.
            employees.Rows.Find(new object[] { 1003, 3 })["WorkedDays_num"] = 25;

            // SaveEmployees returns the employee rows with an Error column: DBNull where the row
            // was stored, the refusal text otherwise.
            var result = control.SaveEmployees();

            Assert.Equal(DBNull.Value, Row(result, "Sector_id", 1002)["Error"]);
            Assert.Equal("Отработано больше рабочих дней", Row(result, "Sector_id", 1003)["Error"]);
            // Each refusal is also shown to the user, prefixed with the employee's name.
            Assert.Equal(new[] { "Сидорова А.А.: Отработано больше рабочих дней" }, _messages);
            // Read back straight from the database for period 3 and regions 11 and 12.
            var saved = DataProvider.GetEmployeesBase(3, "11,12");
            Assert.Equal(52000m, saved.Rows.Find(new object[] { 1002, 3 })["Salary1"]);
            Assert.Equal(5L, saved.Rows.Find(new object[] { 1002, 3 })["FoodCompensation_LimitID"]);
            Assert.Equal(2, saved.Rows.Find(new object[] { 1002, 3 })["WorkSchema"]);
            // The refused row keeps its stored 21 worked days, while the other row's changes went
            // through.
            Assert.Equal(21, saved.Rows.Find(new object[] { 1003, 3 })["WorkedDays_num"]);
        }

        [Fact]
        public void RecalcTakesTheFuelPriceOfTheCountryAndPaysTheDaysWorked()
        {
            var control = Open(3, 1);

            // RecalcEmployees recomputes the derived columns in the employee grid's table, which
            // the loop then checks row by row.
            control.RecalcEmployees();

            // Setting 1 of period 3 holds the fuel price that the recalculation must copy into
            // every row with a fuel norm.
            decimal fuelPrice = (decimal)Row(DataProvider.GetCountrySettings(3).Tables[0], "countrySettings_id", 1L)["value"];
            foreach (DataRow row in Table(control.EmployeesGrid).Rows)
            {
                // Fixed part paid is salary times the share of working days worked, rounded to 2
                // places: 50000 * 20 / 21 = 47619.047… gives 47619.05.
                Assert.Equal(Math.Round((decimal)row["Salary1"] * (int)row["WorkedDays_num"] / (int)row["WorkDays_total"], 2), row["ConstPart_sum"]);
                // Rows without a fuel norm are not checked for a fuel price.
                if (row["FuelConsumption_norm"] != DBNull.Value)
                    Assert.Equal(fuelPrice, row["Fuel_price"]);
            }
        }

        [Fact]
        public void PartnerPaymentsSaveAddsAndChangesPayments()
        {
            var control = Open(3, 1);
            var payments = Table(control.PaymentsGrid);
            // A new row in table column order with a null id; the seventh value is left DBNull.
            payments.Rows.Add(DBNull.Value, 102, 12, 1, "Аренда склада", new DateTime(2024, 3, 10), DBNull.Value, 5000m);
            Row(payments, "paymentPartner_id", 2L)["amount"] = 15500m;

            // The new row's id comes from the database, so afterwards it is found by its comment,
            // the only unique text it has.
            control.SavePayments();

            // The grid's table is fetched again after the save, so the asserts read what the grid
            // holds now.
            var saved = Table(control.PaymentsGrid);
            var added = Row(saved, "Comment", "Аренда склада");
            Assert.Equal(new DateTime(2024, 3, 10), added["date_from"]);
            Assert.Equal(5000m, added["amount"]);
            Assert.Equal(15500m, Row(saved, "paymentPartner_id", 2L)["amount"]);
        }

        [Fact]
        public void PaymentWithoutDateIsRefusedAndRefreshKeepsTheColumnsInTheTablesOrder()
        {
            var control = Open(3, 1);
            // A shown form gives the grid its handle, so current cell, editing control and button
            // clicks behave as they do for a user.
            var form = new Form { Width = 1000, Height = 600 };
            form.Controls.Add(control);
            form.Show();
            // Selects the second tab, where the payments grid is, before the grid is edited.
            control.Controls.OfType<TabControl>().Single().SelectedIndex = 1;
            // The grid's Add, Save and Refresh buttons sit in a flow panel on the same parent and
            // are found by their text.
            var buttons = control.PaymentsGrid.Parent.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().ToList();
            var grid = control.PaymentsGrid;
            buttons.Single(b => b.Text == "Добавить").PerformClick();
            grid.CurrentCell = grid.CurrentRow.Cells["Comment"];
            grid.BeginEdit(true);
            // Typing into the editing control goes through the grid's own parsing, as a user's
            // input does, instead of setting the table value.
            grid.EditingControl.Text = "Без даты";
            string message = null;
            // Catches the text of the message that Save shows; the handler has to be registered
            // before the click.
            Forms.WhenMessageShown(m => message = m);
            buttons.Single(b => b.Text == "Сохранить").PerformClick();
            buttons.Single(b => b.Text == "Обновить").PerformClick();
            grid.Refresh();

            // The framework's text for a date it could not parse: a row saved without a date is
            // refused.
            Assert.Equal("String was not recognized as a valid DateTime.", message);
            // After Refresh the refused row is gone, so nothing unsaved stays in the table.
            Assert.DoesNotContain(Table(grid).Rows.Cast<DataRow>(), r => r["Comment"].Equals("Без даты"));
            // The grid's columns, ordered by display index, must follow the table's columns, so
            // the refresh rebinds without shuffling them.
            Assert.Equal(Table(grid).Columns.Cast<DataColumn>().Select(c => c.ColumnName),
                grid.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).Select(c => c.DataPropertyName));
            // Disposing the form also disposes the control added to it.
            form.Dispose();
        }

        [Fact]
        public void DropDownsShowNamesNotIds()
        {
            var control = Open(3, 1);
            // FormattedValue of a combo box cell gives its display text, so the three id cells
            // must show names.
            var payment = control.PaymentsGrid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["paymentPartner_id"].Value.Equals(1L));
            Assert.Equal(new object[] { "Дистрибьютор Центр", "Москва", "Аренда транспорта" },
                new[] { "distr_id", "Region_id", "agentPayment_id" }.Select(c => payment.Cells[c].FormattedValue));
            // The static Equals copes with a null cell value, which a call on the value itself
            // would not.
            var employee = control.EmployeesGrid.Rows.Cast<DataGridViewRow>().Single(r => Equals(r.Cells["Sector_id"].Value, 1003));
            Assert.Equal("2/2", employee.Cells["WorkSchema"].FormattedValue);
        }

        [Fact]
        public void SalaryTypedInTheBaseIsSavedAndRefreshesTheCosts()
        {
            var control = Open(3, 1);
            var form = new Form { Width = 1000, Height = 600 };
            form.Controls.Add(control);
            form.Show();
            // Kept to show that saving changed the cost figures.
            object before = Row(Table(control.CostGrid), "Region_name", "Москва")["Total"];
            var grid = control.EmployeesGrid;
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => Equals(r.Cells["Sector_id"].Value, 1001)).Cells["Salary1"];
            grid.BeginEdit(true);
            // The text goes into the editing control, and moving the current cell to another
            // column commits it to the bound row.
            grid.EditingControl.Text = "61000";
            grid.CurrentCell = grid.CurrentRow.Cells["ConstPart_sum"];

            // SaveEmployees stores the committed salary; the form is disposed only after it.
            control.SaveEmployees();
            form.Dispose();

            object after = Row(Table(control.CostGrid), "Region_name", "Москва")["Total"];
            Assert.NotEqual(before, after);
            // The refreshed total must equal the forecast read straight from the database for
            // period 3 and regions 11,12,13.
            Assert.Equal(Row(DataProvider.GetCostForecast(3, 10, "11,12,13"), "Region_name", "Москва")["Total"], after);
        }

        [Fact]
        public void LoginSwitchReadsTheAccessAgain()
        {
            // Keeps the original connection string so the finally block can put it back.
            string own = HostConfiguration.DBSqlConnection;
            try
            {
                // A viewer opens the tool with every save button off.
                HostConfiguration.DBSqlConnection = own.Replace("User ID=tester", "User ID=agnt_viewer");
                var ui = new AgntProjectUI();
                Assert.Equal(0, ui.ShowUI(7, "Агентский проект"));
                Assert.All(((AgntProjectControl)ui.ReportControl).EditButtons, b => Assert.False(b.Enabled));

                // A login without access is refused.
                HostConfiguration.DBSqlConnection = own.Replace("User ID=tester", "User ID=guest_user");
                // GetPeriods is called under the new login before the tool is opened again.
                DataProvider.GetPeriods();
                // A refused login makes ShowUI return 1 and leaves exactly one message.
                Assert.Equal(1, new AgntProjectUI().ShowUI(7, "Агентский проект"));
                Assert.Equal(new[] { "Нет доступа к инструменту" }, _messages);
            }
            finally
            {
                HostConfiguration.DBSqlConnection = own;
                // GetPeriods runs again under the restored login before the edit right is checked.
                DataProvider.GetPeriods();
            }
            // After the restore the original login may edit again, so the refused login's access
            // was not kept.
            Assert.True(AccessToApp.CanEdit);
        }
    }
}
