/*
 * Tests the addresses control on its own: outlets found by checking cities and staff, and outlets
 * found by a research filter within a channel. Each test sets Channel before LoadFilters fills the
 * lists.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ixvonex.Reports.BaseReportControl.CommonControls;
using Xunit;

namespace Tests
{
    /// <summary>Part 002's addresses control: outlets found by cities and staff (their routes) or a research filter, handed to the page.</summary>
    [Collection("Database")]
    public class ManageAddressesListTests
    {
        /// <summary>
        /// The parameter lets xUnit supply the shared database fixture. The body needs nothing from
        /// it.
        /// </summary>
        public ManageAddressesListTests(DatabaseFixture db)
        {
        }

        private static void Check(CheckedListBox list, string text)
        {
            // Checks the first item whose text starts with the prefix. FindIndex gives -1 when
            // none does, and the check call then fails.
            list.SetItemChecked(list.Items.Cast<object>().Select(i => i.ToString()).ToList().FindIndex(t => t.StartsWith(text)), true);
        }

        [Fact]
        public void OutletsOfTheCheckedStaffsRoutesAreHandedToThePage()
        {
            var control = new ManageAddressesList { Channel = 1 };
            int previews = 0;
            var chosen = new List<string>();
            // previews counts FilterPreviewChanging events. chosen collects each OutletIds string
            // handed out by OutletsChosen.
            control.FilterPreviewChanging += args => previews++;
            control.OutletsChosen += (s, e) => chosen.Add(e.OutletIds);
            control.LoadFilters();

            Check(control.listCities, "Подольск");
            // Checking one city narrows the staff list to the single person tied to it.
            Assert.Equal(new[] { "Кузнецов Д." }, control.listStaff.Items.Cast<object>().Select(i => i.ToString()));
            Check(control.listStaff, "Кузнецов");
            control.PreviewRoutes();
            control.ChooseOutlets(true);

            // One preview produced exactly one event, and one choice handed over all three route
            // outlets as one comma-separated string.
            Assert.Equal(1, previews);
            Assert.Equal(new[] { "5001,5002,5010" }, chosen);
        }

        [Fact]
        public void ResearchFilterGivesItsOutletsOfTheChannel()
        {
            var control = new ManageAddressesList { Channel = 2 };
            control.LoadFilters();
            control.comboResearch.SelectedIndex = control.comboResearch.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "Магазины у дома");
            control.PreviewResearch();

            // Preview rows are compared in their returned order, and the OL_ID column is read as
            // long.
            Assert.Equal(new long[] { 5004, 5005, 5009, 5011 }, control.Preview.Rows.Cast<DataRow>().Select(r => (long)r["OL_ID"]));
        }
    }
}
