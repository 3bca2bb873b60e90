/*
 * Opens the POC mapping progress report through the host as user 108, forces wave 1, and checks
 * the pivot's printed rows. The tests cover questionnaire and client card progress, the uncovered
 * territory switch, the filled-share summary and the missing-wave message. Open sets WaveId only
 * after ShowUI. Options such as DoNotAccountUncoveredTerritory and ClientCards must be set before
 * LoadReport for the pivot to reflect them.
 */
extern alias POCMappingProgress;
using System.Linq;
using DevExpress.Data.PivotGrid;
using DevExpress.XtraPrinting;
using POCMappingProgress::CyvaLia;
using Xunit;

namespace Tests
{
    /// <summary>POC mapping progress module (part 031) against the database stand-in.</summary>
    [Collection("Database")]
    public class POCMappingProgressTests
    {
        /// <summary>The module as the host opens it, showing wave 1 for every M4 and channel.</summary>
        private static AllerelUIControl Open()
        {
            var ui = new AllerelUI();
            Assert.Equal(0, ui.ShowUI(108, "POC mapping progress"));
            var control = (AllerelUIControl)ui.ReportControl;
            control.WaveId = 1;
            return control;
        }

        private static string[] Last(AllerelUIControl control)
        {
            // The last printed row is the grand total; the columns after its first four are the
            // overall total and filled pair.
            return ((IPrintable)control.Pivot).GetPrintRows().Last();
        }

        [Fact]
        public void QuestionnaireProgressByM4AndM3()
        {
            AllerelUIControl control = Open();
            Assert.Null(control.CheckSettings());
            control.LoadReport();

            var rows = ((IPrintable)control.Pivot).GetPrintRows().ToList();
            Assert.Equal(new[] { "M4", "M3", "Анкета | Всего", "Анкета | Заполнено", "Grand Total | Всего", "Grand Total | Заполнено" }, rows[0]);
            Assert.Equal(new[] { "Иванов И.И. (M4 Центр)", "Кузнецов К.К. (M3 Off trade)", "2", "1", "2", "1" }, rows[1]);
            // Wave 1 has 8 questionnaires in all and 5 of them filled; the grand total row leaves
            // the M3 column empty.
            Assert.Equal(new[] { "Grand Total", "", "8", "5", "8", "5" }, rows.Last());
        }

        [Fact]
        public void UncoveredTerritoryIsLeftOutWhenAsked()
        {
            AllerelUIControl control = Open();
            control.DoNotAccountUncoveredTerritory = true;
            control.LoadReport();
            // Leaving uncovered territory out drops the total from 8 to 6 while filled stays at 5,
            // so the removed outlets had no filled questionnaires.
            Assert.Equal(new[] { "6", "5" }, Last(control).Skip(4));
        }

        [Fact]
        public void ClientCardProgressByField()
        {
            AllerelUIControl control = Open();
            control.ClientCards = true;
            control.LoadReport();

            var rows = ((IPrintable)control.Pivot).GetPrintRows().ToList();
            // With client cards there is one total and filled pair per card field, plus the two
            // row headers and the grand total pair: 2 + 3×2 + 2 gives 10 columns for three fields.
            Assert.Equal(10, rows[0].Length);
            Assert.Contains("Телефон | Заполнено", rows[0]);
            // Over all card fields, 18 in total and 10 filled.
            Assert.Equal(new[] { "18", "10" }, rows.Last().Skip(8));
        }

        [Fact]
        public void CustomSummaryGivesTheFilledShare()
        {
            AllerelUIControl control = Open();
            control.LoadReport();
            control.SetSummaryType(control.Pivot.Fields["Filled"], PivotSummaryType.Custom);
            // The custom summary turns filled into a share of the total: 5 of 8 is 62.5, while the
            // total column still reads 8.
            Assert.Equal(new[] { "8", "62.5" }, Last(control).Skip(4));
        }

        [Fact]
        public void AWaveMustBeChosenBeforeTheReport()
        {
            // Here the message is a constant on the control, and a control built with no arguments
            // has no wave.
            Assert.Equal(AllerelUIControl.WaveNotSelected, new AllerelUIControl().CheckSettings());
        }
    }
}
