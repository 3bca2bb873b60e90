/*
 * Lists the activity's mechanics in a grid and edits them through the editors above it. LoadData
 * fills the three lookup lists once, shows or hides the bonus editors by MechanicsType, reloads
 * the grid and keeps the focus on an existing row. A change of focus copies that row into the
 * editors. Add, change and delete go through SaveMechanic or DeleteMechanic, which call the data
 * provider and then LoadData. After a successful change the grid and the editors therefore show
 * the stored state.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.MarketProgramms.UserControls
{
    /// <summary>
    /// Price mechanics of an activity: discount mechanics, or bonus mechanics when the activity's
    /// mechanic price type is 2. A mechanic is added from the editors, the focused one edited or deleted.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ActivityDetailsMechanics : CommonBaseControl
    {
        private readonly ActivityDetailsControl owner;
        private GridControl gridControl;
        internal GridView gridView;
        internal TextBox textProduct;
        internal NumericUpDown numPrice, numOvervalue, numCorrection, numMaxDiscount;
        internal ComboBox comboPriceType, comboConcurrent, comboBonusProduct;
        /// <summary>
        /// The bonus captions and their editors, which LoadData hides together when the mechanics
        /// are discounts.
        /// </summary>
        private Control[] bonusEditors;
        private SimpleButton buttonAdd, buttonSave, buttonDelete;

        public ActivityDetailsMechanics(ActivityDetailsControl owner)
        {
            this.owner = owner;
            InitializeComponent();
        }

        internal DataProvider.MechanicsType MechanicsType
        {
            // Any price type other than 2, including 0, counts as a discount.
            get { return owner.controlCommon.Activity.MechanicsPriceType == 2 ? DataProvider.MechanicsType.Bonus : DataProvider.MechanicsType.Discount; }
        }

        public void LoadData()
        {
            // The lookup lists are loaded only once; later reloads keep them and their current
            // selection.
            if (comboPriceType.DataSource == null)
            {
                SetList(comboPriceType, DataProvider.GetPriceTypes(), "PriceType_ID", "PriceTypeName");
                SetList(comboConcurrent, DataProvider.GetConcurentCombiProducts(), "ConcurrentCn_ID", "ConcurrentCnName");
                SetList(comboBonusProduct, DataProvider.GetBonusCombiProducts(), "BonusProduct_ID", "BonusProductName");
            }
            // Visibility is set again on every load, because the activity's price type is read
            // anew each time.
            foreach (Control editor in bonusEditors)
            {
                editor.Visible = MechanicsType == DataProvider.MechanicsType.Bonus;
            }
            gridControl.DataSource = DataProvider.GetMechanics(MechanicsType, owner.ActivityId);
            // The focus stays on a row that is still there, and the editors show its mechanic.
            gridView.FocusedRowHandle = Math.Max(0, Math.Min(gridView.FocusedRowHandle, gridView.RowCount - 1));
            // The handler is called directly so that the editors refresh even when the clamped
            // handle is the one already focused. For example, focus 5 with 3 rows becomes 2. For
            // an empty grid Min gives -1 and Max gives 0, so the handler finds no row and leaves
            // the editors as they are.
            gridView_FocusedRowChanged(gridView, null);
            WasControlLoaded = true;
        }

        /// <summary> Stores the mechanic (a new one when its ID is 0); null when stored, else the message </summary>
        internal string SaveMechanic(MechanicInfo mechanic)
        {
            // The bonus flag follows the current mechanics type, not any value in the editors.
            mechanic.IsBonusProduct = MechanicsType == DataProvider.MechanicsType.Bonus;
            try
            {
                DataProvider.UpdateMechanic(owner.ActivityId, mechanic);
            }
            catch (Exception e)
            {
                // On failure the grid is not reloaded, so the editors keep what the user typed.
                return e.Message;
            }
            LoadData();
            return null;
        }

        internal void DeleteMechanic(int id)
        {
            // The mechanic is deleted in the database first; LoadData then moves the focus to a
            // remaining row.
            DataProvider.DeleteMechanic(id);
            LoadData();
        }

        /// <summary> The mechanic the editors show, under the given id </summary>
        private MechanicInfo EditedMechanic(int id)
        {
            int product;
            // A product code that is not an integer is sent as 0.
            int.TryParse(textProduct.Text.Trim(), out product);
            return new MechanicInfo
            {
                ID = id,
                ProductCnID = product,
                PriceTypeID = ConvertEx.ToInt(comboPriceType.SelectedValue),
                ConcurrentCnID = ConvertEx.ToInt(comboConcurrent.SelectedValue),
                Price = numPrice.Value,
                Overvalue = numOvervalue.Value,
                BonusProductID = ConvertEx.ToInt(comboBonusProduct.SelectedValue),
                CorrectionVCoef = numCorrection.Value,
                MaxDiscount = numMaxDiscount.Value
            };
        }

        private DataRow FocusedRow
        {
            get { return gridView.GetDataRow(gridView.FocusedRowHandle); }
        }

        /// <summary> The focused mechanic is shown in the editors </summary>
        private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            DataRow row = FocusedRow;
            if (row == null)
            {
                return;
            }
            textProduct.Text = ConvertEx.ToString(row["ProductCn_ID"]);
            comboPriceType.SelectedValue = ConvertEx.ToInt(row["PriceType_ID"]);
            comboConcurrent.SelectedValue = ConvertEx.ToInt(row["ConcurrentCn_ID"]);
            numPrice.Value = ConvertEx.ToDecimal(row["Price"]);
            numOvervalue.Value = ConvertEx.ToDecimal(row["Overvalue"]);
            // Only bonus tables have BonusProduct_ID; for discount rows the hidden bonus editors
            // keep their last values.
            if (row.Table.Columns.Contains("BonusProduct_ID"))
            {
                comboBonusProduct.SelectedValue = ConvertEx.ToInt(row["BonusProduct_ID"]);
                numCorrection.Value = ConvertEx.ToDecimal(row["CorrectionRate"]);
                numMaxDiscount.Value = ConvertEx.ToDecimal(row["MaxDiscountPrc"]);
            }
        }

        private void Save(int id)
        {
            // Storage errors are shown to the user and go no further.
            string message = SaveMechanic(EditedMechanic(id));
            if (message != null)
            {
                XtraMessageBox.Show(message, Resource.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Builds the editor panel above the grid. Price and overvalue take 0 to 1000000, and
        /// correction and maximum discount take 0 to 100, all with two decimals. Add saves under id
        /// 0, Change saves under the focused row's ID, and Delete asks for confirmation first.
        /// </summary>
        private void InitializeComponent()
        {
            var panel = new EditPanel { Dock = DockStyle.Top, Height = 64, Padding = new Padding(4) };
            textProduct = new TextBox { Width = 60 };
            comboPriceType = new ComboBox { Width = 160, DropDownStyle = ComboBoxStyle.DropDownList };
            comboConcurrent = new ComboBox { Width = 180, DropDownStyle = ComboBoxStyle.DropDownList };
            numPrice = new NumericUpDown { Width = 80, Maximum = 1000000, DecimalPlaces = 2 };
            numOvervalue = new NumericUpDown { Width = 70, Maximum = 1000000, DecimalPlaces = 2 };
            comboBonusProduct = new ComboBox { Width = 160, DropDownStyle = ComboBoxStyle.DropDownList };
            numCorrection = new NumericUpDown { Width = 60, Maximum = 100, DecimalPlaces = 2 };
            numMaxDiscount = new NumericUpDown { Width = 60, Maximum = 100, DecimalPlaces = 2 };
            buttonAdd = new SimpleButton { Text = "Добавить", Width = 90 };
            buttonAdd.Click += (s, e) => Save(0);
            buttonSave = new SimpleButton { Text = "Изменить", Width = 90 };
            buttonSave.Click += (s, e) =>
            {
                if (FocusedRow != null) Save(ConvertEx.ToInt(FocusedRow["ID"]));
            };
            buttonDelete = new SimpleButton { Text = "Удалить", Width = 90 };
            buttonDelete.Click += (s, e) =>
            {
                if (FocusedRow != null && XtraMessageBox.Show(Resource.DeleteConfirmation, Resource.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    DeleteMechanic(ConvertEx.ToInt(FocusedRow["ID"]));
                }
            };
            Label bonusCaption = ActivityListControl.Caption("Бонус"), correctionCaption = ActivityListControl.Caption("Коэф."),
                maxCaption = ActivityListControl.Caption("Макс. скидка, %");
            bonusEditors = new Control[] { bonusCaption, comboBonusProduct, correctionCaption, numCorrection, maxCaption, numMaxDiscount };
            panel.Controls.AddRange(new Control[] {
                ActivityListControl.Caption("Код продукта"), textProduct, ActivityListControl.Caption("Тип цены"), comboPriceType,
                ActivityListControl.Caption("Конкурент"), comboConcurrent, ActivityListControl.Caption("Цена"), numPrice,
                ActivityListControl.Caption("Превышение"), numOvervalue, bonusCaption, comboBonusProduct, correctionCaption, numCorrection,
                maxCaption, numMaxDiscount, buttonAdd, buttonSave, buttonDelete });

            gridControl = new GridControl { Dock = DockStyle.Fill };
            gridView = new GridView(gridControl);
            gridView.OptionsBehavior.Editable = false;
            gridView.FocusedRowChanged += gridView_FocusedRowChanged;
            gridControl.MainView = gridView;
            Controls.Add(gridControl);
            Controls.Add(panel);
        }

        private static void SetList(ComboBox combo, DataTable list, string valueMember, string displayMember)
        {
            // The display and value members are set before the data source, so the combo binds
            // with them from the start.
            combo.DisplayMember = displayMember;
            combo.ValueMember = valueMember;
            combo.DataSource = list;
        }
    }
}
