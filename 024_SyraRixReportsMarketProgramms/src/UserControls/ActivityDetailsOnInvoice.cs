/*
 * Keeps an activity's on-invoice discount periods in step between the grid, the editors, the
 * database and files. LoadData fetches the promo outlets for the outlet list, and the stored
 * periods into the bound BindingList items. IsInPromoGroup and FindConflicts read those two
 * fields. Until LoadData runs, the outlet list is empty and every row fails the promo-group rule.
 * Adding runs Validate, stores the row only when it passes, and appends it to items so the grid
 * shows it; deleting removes the row from the database and from the list. ExportLines and Import
 * share one semicolon layout, and Import reloads everything after it writes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SyraRix.Reports.MarketProgramms.Utility;

namespace SyraRix.Reports.MarketProgramms.UserControls
{
    /// <summary>
    /// On-invoice compensation of an activity: periods of discount per promo outlet, added after the
    /// row rules (ErrorTypes) and deleted one by one; the periods of every promo outlet written to a file
    /// and read back from it, and exported to SW.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ActivityDetailsOnInvoice : CommonBaseControl
    {
        private readonly ActivityDetailsControl owner;
        /// <summary>
        /// Starts empty, so until LoadData runs no row passes IsInPromoGroup.
        /// </summary>
        private List<PromoOutletModel> promoOutlets = new List<PromoOutletModel>();
        /// <summary>
        /// Bound to the grid; LoadData replaces it with a new list each time and rebinds the grid
        /// to it.
        /// </summary>
        internal BindingList<OnInvoiceModel> items = new BindingList<OnInvoiceModel>();
        private GridControl gridControl;
        internal GridView gridView;
        internal ComboBox comboOutlet;
        internal DateEdit dateFrom, dateTo;
        internal NumericUpDown numSum, numPercent;
        private SimpleButton buttonAdd, buttonDelete, buttonToFile, buttonFromFile, buttonToSW;

        /// <summary> Whether the row's outlet is in the activity's promo group </summary>
        internal ValidateRow IsInPromoGroup;
        /// <summary> The stored rows of the same outlet and goal whose period overlaps the row's </summary>
        internal ValidatePromoGroup FindConflicts;

        public ActivityDetailsOnInvoice(ActivityDetailsControl owner)
        {
            this.owner = owner;
            // The match is by outlet id only, whatever the goal.
            IsInPromoGroup = model => promoOutlets.Any(o => o.OutletId == model.OutletId);
            // Both ends are inclusive: a stored period from the 1st to the 10th conflicts with a
            // new one from the 10th to the 20th, but not with one starting on the 11th. The row
            // itself is excluded by reference.
            FindConflicts = model => items.Where(i => i != model && i.OutletId == model.OutletId && i.AimId == model.AimId
                && i.DateFrom <= model.DateTo && model.DateFrom <= i.DateTo).ToList();
            InitializeComponent();
        }

        public GridControl Grid
        {
            get { return gridControl; }
        }

        public void LoadData()
        {
            promoOutlets = DataProvider.GetPromoOutlets(owner.ActivityId);
            comboOutlet.DataSource = promoOutlets;
            items = new BindingList<OnInvoiceModel>(DataProvider.GetOnInvoiceAim(owner.ActivityId));
            // Every loaded period is marked Unchanged, whatever status the provider gave it.
            foreach (var item in items)
            {
                item.Status = RowStatus.Unchanged;
            }
            gridControl.DataSource = items;
            // Bookkeeping columns are hidden, and the null check skips any the bound type lacks.
            foreach (string hidden in new[] { "PeriodId", "AimId", "OutletId", "Status", "Error" })
            {
                if (gridView.Columns[hidden] != null) gridView.Columns[hidden].Visible = false;
            }
            WasControlLoaded = true;
        }

        /// <summary> The first rule the row breaks, or null </summary>
        internal ErrorTypes? Validate(OnInvoiceModel model)
        {
            // && binds before ||, so the last test means both amounts are zero together. Sum 0
            // with percent 5 passes, sum 0 with percent 0 fails, and percent 101 fails.
            if (model.DiscountSum < 0 || model.DiscountPercent < 0 || model.DiscountPercent > 100 || model.DiscountSum == 0 && model.DiscountPercent == 0)
            {
                return ErrorTypes.IncorrectDataFormat;
            }
            // A one-day period has equal dates and passes.
            if (model.DateTo < model.DateFrom)
            {
                return ErrorTypes.IncorrectPeriod;
            }
            ActivityDetailsDTO activity = owner.controlCommon.Activity;
            // Full DateTime values are compared, so a time of day on either date counts.
            if (model.DateFrom < activity.ActivityStart || model.DateTo > activity.ActivityEnd)
            {
                return ErrorTypes.IncorrectPeriodTranscendsActionLimits;
            }
            // The rules run in order and the first one broken is returned, so a row with a bad
            // amount is never checked for conflicts.
            if (!IsInPromoGroup(model))
            {
                return ErrorTypes.OlDoesntBelongToPromoGroup;
            }
            if (FindConflicts(model).Count > 0)
            {
                return ErrorTypes.ConfilctingPeriods;
            }
            return null;
        }

        internal static string GetErrorText(ErrorTypes error)
        {
            switch (error)
            {
                case ErrorTypes.IncorrectPeriod: return string.Format(Resource.ActivityDetailsControl_SaveActivity_InvalidActionEndDate, Resource.TabOnInvoice);
                case ErrorTypes.IncorrectPeriodTranscendsActionLimits: return string.Format(Resource.ActivityDetailsControl_SaveActivity_Price_InvalidEndDate, Resource.TabOnInvoice);
                case ErrorTypes.OlDoesntBelongToPromoGroup: return Resource.POCIsNotParsed;
                case ErrorTypes.ConfilctingPeriods: return string.Format(Resource.ActivityDetailsControl_SaveActivity_Common_CantDecreaseEndDate, Resource.TabOnInvoice);
                // IncorrectDataFormat, and any value not listed, take this text.
                default: return Resource.FieldLessThanOrEqualsZeroError;
            }
        }

        /// <summary> Stores the row when it keeps the rules; returns the rule broken, else null </summary>
        internal ErrorTypes? AddItem(OnInvoiceModel model)
        {
            // The error is kept on the model as well, even when the row is refused.
            model.Error = Validate(model);
            if (model.Error != null)
            {
                return model.Error;
            }
            // The id returned by the store becomes the row's PeriodId, which DeleteItem later
            // passes to the provider.
            model.PeriodId = DataProvider.SetOnInvoiceItem(model);
            model.Status = RowStatus.Unchanged;
            items.Add(model);
            return null;
        }

        internal void DeleteItem(OnInvoiceModel model)
        {
            // The row is deleted in the database first; if that throws, it stays in the list.
            DataProvider.DeleteOnInvoiceItem(model.PeriodId);
            model.Status = RowStatus.Deleted;
            items.Remove(model);
        }

        /// <summary> The file of the promo outlets' periods: a header, then "outlet;name;goal;from;to;sum;percent" per period </summary>
        internal List<string> ExportLines()
        {
            var lines = new List<string> { "OL_id;ТТ;Aim_Id;С;По;Сумма;%" };
            // Dates are written as yyyy-MM-dd and amounts in the invariant culture, so Import,
            // which parses with the invariant culture, reads them back. Cell 1, the outlet name,
            // is ignored there.
            lines.AddRange(DataProvider.GetOnInvoiceOutkets(owner.ActivityId).Select(i => string.Join(";", i.OutletId, i.OutletName, i.AimId,
                i.DateFrom.ToString("yyyy-MM-dd"), i.DateTo.ToString("yyyy-MM-dd"), i.DiscountSum.ToString(CultureInfo.InvariantCulture),
                i.DiscountPercent.ToString(CultureInfo.InvariantCulture))));
            return lines;
        }

        /// <summary> Imports the periods of the file's lines (after its header) that have a discount; the lines refused, with their reason </summary>
        internal List<string> Import(string[] lines)
        {
            var refused = new List<string>();
            // The loop starts at 1 to skip the header.
            for (int i = 1; i < lines.Length; i++)
            {
                // The cells are 0 outlet, 2 goal, 3 and 4 the dates, 5 sum and 6 percent; a line
                // with fewer than seven cells raises IndexOutOfRangeException and is refused.
                string[] cells = lines[i].Split(';');
                if (lines[i].Trim().Length == 0)
                {
                    continue;
                }
                try
                {
                    var model = new OnInvoiceModel
                    {
                        OutletId = long.Parse(cells[0]), AimId = int.Parse(cells[2]),
                        DateFrom = DateTime.Parse(cells[3], CultureInfo.InvariantCulture), DateTo = DateTime.Parse(cells[4], CultureInfo.InvariantCulture),
                        DiscountSum = decimal.Parse(cells[5], CultureInfo.InvariantCulture), DiscountPercent = decimal.Parse(cells[6], CultureInfo.InvariantCulture)
                    };
                    // A line left without a discount is not filled in.
                    if (model.DiscountSum != 0 || model.DiscountPercent != 0)
                    {
                        // Lines are stored without Validate's rules. Only parse errors and
                        // SqlException refuse a line, and any other exception ends the import.
                        DataProvider.ImportOnInvoiceItem(model);
                    }
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is SqlException)
                {
                    // Refusals carry 1-based file line numbers: the third line, where i is 2, is
                    // reported as "3: " followed by the message.
                    refused.Add((i + 1) + ": " + e.Message);
                }
            }
            // Outlets and periods are reloaded so the grid shows what was stored.
            LoadData();
            return refused;
        }

        private void buttonToFile_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { FileName = owner.ActionName + ".csv" })
            {
                // The file is written as UTF-8, the encoding it is read back with.
                if (dialog.ShowDialog() == DialogResult.OK) File.WriteAllLines(dialog.FileName, ExportLines(), Encoding.UTF8);
            }
        }

        private void buttonFromFile_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog() != DialogResult.OK) return;
                List<string> refused = Import(File.ReadAllLines(dialog.FileName, Encoding.UTF8));
                if (refused.Count > 0)
                {
                    XtraMessageBox.Show(string.Join(Environment.NewLine, refused), Resource.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void buttonToSW_Click(object sender, EventArgs e)
        {
            // Only the activity id is passed; the success message appears only when the call
            // returns without an exception.
            DataProvider.ExportOnInvoiceToSW(owner.ActivityId);
            XtraMessageBox.Show(Resource.SavedSuccessfull, Resource.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // The outlet item supplies the goal id and the name as well as the outlet id.
            var outlet = comboOutlet.SelectedItem as PromoOutletModel;
            if (outlet == null)
            {
                XtraMessageBox.Show(Resource.FieldEmptyError, Resource.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Status starts as New, and AddItem sets it to Unchanged once the row is stored.
            var model = new OnInvoiceModel
            {
                AimId = outlet.AimId, OutletId = outlet.OutletId, OutletName = outlet.OutletName, Status = RowStatus.New,
                DateFrom = dateFrom.DateTime, DateTo = dateTo.DateTime, DiscountSum = numSum.Value, DiscountPercent = numPercent.Value
            };
            ErrorTypes? error = AddItem(model);
            if (error != null)
            {
                XtraMessageBox.Show(GetErrorText(error.Value), Resource.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // The focused grid row is the bound OnInvoiceModel, and null when nothing is focused.
            var model = gridView.GetRow(gridView.FocusedRowHandle) as OnInvoiceModel;
            if (model != null && XtraMessageBox.Show(Resource.DeleteConfirmation, Resource.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                DeleteItem(model);
            }
        }

        /// <summary>
        /// Sum takes 0 to 1000000 and percent takes 0 to 100, both with two decimals. The flow
        /// break after the delete button puts the file and SW buttons on a row of their own.
        /// </summary>
        private void InitializeComponent()
        {
            var panel = new EditPanel { Dock = DockStyle.Top, Height = 64, Padding = new Padding(4) };
            comboOutlet = new ComboBox { Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            dateFrom = new DateEdit { Width = 110 };
            dateTo = new DateEdit { Width = 110 };
            numSum = new NumericUpDown { Width = 80, Maximum = 1000000, DecimalPlaces = 2 };
            numPercent = new NumericUpDown { Width = 60, Maximum = 100, DecimalPlaces = 2 };
            buttonAdd = new SimpleButton { Text = "Добавить", Width = 90 };
            buttonAdd.Click += buttonAdd_Click;
            buttonDelete = new SimpleButton { Text = "Удалить", Width = 90 };
            buttonDelete.Click += buttonDelete_Click;
            buttonToFile = new SimpleButton { Text = "Выгрузить в файл", Width = 130 };
            buttonToFile.Click += buttonToFile_Click;
            buttonFromFile = new SimpleButton { Text = "Загрузить из файла", Width = 130 };
            buttonFromFile.Click += buttonFromFile_Click;
            buttonToSW = new SimpleButton { Text = "Выгрузить в SW", Width = 130 };
            buttonToSW.Click += buttonToSW_Click;
            panel.Controls.AddRange(new Control[] {
                ActivityListControl.Caption("ТТ"), comboOutlet, ActivityListControl.Caption("с"), dateFrom, ActivityListControl.Caption("по"), dateTo,
                ActivityListControl.Caption("Сумма"), numSum, ActivityListControl.Caption("%"), numPercent, buttonAdd, buttonDelete,
                buttonToFile, buttonFromFile, buttonToSW });
            panel.SetFlowBreak(buttonDelete, true);

            gridControl = new GridControl { Dock = DockStyle.Fill };
            gridView = new GridView(gridControl);
            gridView.OptionsBehavior.Editable = false;
            gridControl.MainView = gridView;
            Controls.Add(gridControl);
            Controls.Add(panel);
        }
    }
}
