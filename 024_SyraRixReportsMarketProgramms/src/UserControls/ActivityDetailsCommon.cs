/*
 * Edits and saves an activity's common settings. LoadData reads the activity's row, or the owner's
 * template row for a new activity; it fills the level and channel lists and, for an existing
 * activity, the editors. Activity builds a DTO from the editors, Validate checks it, and
 * SaveActivity inserts or updates it and tells the owner the new id and name.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.MarketProgramms.UserControls
{
    /// <summary>
    /// Common settings of an activity: name, customer level, activity and base periods, approval and
    /// description; saves them through spDW_MP_InsertAction / spDW_MP_UpdateAction after the date rules.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ActivityDetailsCommon : CommonBaseControl
    {
        private readonly ActivityDetailsControl owner;
        /// <summary>
        /// The loaded activity or template row; null when no row came back.
        /// </summary>
        private DataRow details;
        private int templateId;
        internal TextBox textName;
        internal UCSelectCustomerLevel levelSelector;
        internal DateEdit dateStart, dateEnd, dateBase1Start, dateBase1End, dateBase2Start, dateBase2End;
        internal NumericUpDown numMonitoring;
        internal CheckBox checkApproved;
        internal TextBox textDescription;
        internal ComboBox comboChanel;
        private SimpleButton buttonSave;

        public ActivityDetailsCommon(ActivityDetailsControl owner)
        {
            this.owner = owner;
            InitializeComponent();
        }

        public void LoadData()
        {
            // An existing activity loads its own row; a new one loads the owner's template.
            DataTable dt = owner.ActivityId > 0 ? DataProvider.GetActivityDetails(owner.ActivityId) : DataProvider.GetTemplateDetails(0, owner.TemplateId);
            details = dt != null && dt.Rows.Count > 0 ? dt.Rows[0] : null;
            if (details == null)
            {
                // LoadData stops here without marking the control loaded.
                return;
            }
            // An activity opened from the list knows its template only from its own row.
            templateId = ConvertEx.ToInt(details["Template_ID"]);
            levelSelector.SetLevels(DataProvider.GetActivityLevels(templateId));
            if (comboChanel.DataSource == null)
            {
                DataTable chanels = DataProvider.GetChanels();
                // Rows with no channel type get 0 and the all-channels caption, so a channel id of
                // 0 selects them.
                foreach (DataRow row in chanels.Select("ChanelType_id IS NULL"))
                {
                    row["ChanelType_id"] = 0;
                    row["ChanelType"] = Resource.AllChannels;
                }
                comboChanel.DisplayMember = "ChanelType";
                comboChanel.ValueMember = "ChanelType_id";
                comboChanel.DataSource = chanels;
            }
            ChanelId = ConvertEx.ToInt(details["ChanelType_ID"]);
            comboChanel.SelectedValue = ChanelId;
            // A new activity keeps the editors as they are; only the monitoring months come from
            // the template row.
            if (owner.ActivityId > 0)
            {
                textName.Text = ConvertEx.ToString(details["Action_Name"]);
                levelSelector.SelectedLevelId = ConvertEx.ToInt(details["Action_Level"]);
                SetDate(dateStart, details["Action_Start"]);
                SetDate(dateEnd, details["Action_End"]);
                SetDate(dateBase1Start, details["Base1_Start"]);
                SetDate(dateBase1End, details["Base1_End"]);
                SetDate(dateBase2Start, details["Base2_Start"]);
                SetDate(dateBase2End, details["Base2_End"]);
                checkApproved.Checked = ConvertEx.ToBool(details["isApproved"]);
                textDescription.Text = ConvertEx.ToString(details["Action_Description"]);
            }
            numMonitoring.Value = ConvertEx.ToInt(details["Monitoring_After_Action_Month"]);
            WasControlLoaded = true;
        }

        /// <summary> The channel of the activity's template; 0 for all channels </summary>
        internal int ChanelId { get; private set; }

        /// <summary> The activity as the editors show it </summary>
        internal ActivityDetailsDTO Activity
        {
            get
            {
                // A new DTO is built on every read. The type and price mechanics come from the
                // loaded row, and are 0 when there is none.
                return new ActivityDetailsDTO
                {
                    ActivityId = owner.ActivityId,
                    TemplateId = templateId,
                    Name = textName.Text.Trim(),
                    ActivityTypeId = details == null ? 0 : ConvertEx.ToInt(details["ActionType_ID"]),
                    ActivityLevelId = levelSelector.SelectedLevelId,
                    IsApproved = checkApproved.Checked,
                    ActivityStart = dateStart.DateTime,
                    ActivityEnd = dateEnd.DateTime,
                    Period1Start = dateBase1Start.DateTime,
                    Period1End = dateBase1End.DateTime,
                    Period2Start = dateBase2Start.DateTime,
                    Period2End = dateBase2End.DateTime,
                    MonthsToTrackUpliftAfterEnd = (int)numMonitoring.Value,
                    Description = textDescription.Text,
                    MechanicsPriceType = details == null ? 0 : ConvertEx.ToInt(details["MechanicPriceType_ID"])
                };
            }
        }

        /// <summary>
        /// The rules a save rests on; null when the activity may be saved, else the message. A new
        /// activity may not start in the past; the end must follow the start and the base periods.
        /// </summary>
        internal static string Validate(ActivityDetailsDTO activity)
        {
            // A name and a chosen level are both needed.
            if (string.IsNullOrEmpty(activity.Name) || activity.ActivityLevelId <= 0)
            {
                return Resource.FieldEmptyError;
            }
            // Only a new activity is checked. Today's date passes, since Today is midnight.
            if (activity.ActivityId <= 0 && activity.ActivityStart < DateTime.Today)
            {
                return string.Format(Resource.ActivityDetailsControl_SaveActivity_Common_StartDate_NotLess_Current, Resource.TabCommon);
            }
            // A base period counts only when its end is after its start, and then the activity's
            // end must be after that end. For example, start 1 March, end 31 March and base 1
            // January to 31 January pass; a base ending 31 March fails.
            if (activity.ActivityEnd < activity.ActivityStart
                || activity.Period1End > activity.Period1Start && activity.ActivityEnd <= activity.Period1End
                || activity.Period2End > activity.Period2Start && activity.ActivityEnd <= activity.Period2End)
            {
                return string.Format(Resource.ActivityDetailsControl_SaveActivity_Common_InvalidEndDate, Resource.TabCommon);
            }
            return null;
        }

        /// <summary> Saves the activity; returns null when saved, else the message the user gets </summary>
        internal string SaveActivity()
        {
            // Reads the editors once, so the same DTO is validated, saved and given the error
            // fields.
            ActivityDetailsDTO activity = Activity;
            string message = Validate(activity);
            if (message != null)
            {
                return message;
            }
            // The flag picks an update for an existing activity and an insert otherwise; the call
            // answers the activity's id.
            int id = DataProvider.InsertActivityCommon(activity, activity.ActivityId > 0);
            if (activity.HasError || id <= 0)
            {
                // Error code 1 means the name is already taken; otherwise the procedure's
                // description is used, or the general save error.
                return activity.ErrorCode == 1 ? Resource.ErrorActivityWithThisNameExists : (activity.ErrorDescription ?? Resource.SaveError);
            }
            // The owner is told the id, which for a new activity is the inserted one.
            owner.ActivitySaved(id, activity.Name);
            return null;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            string message = SaveActivity();
            if (message != null)
            {
                XtraMessageBox.Show(message, Resource.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // An end in the past only adds a warning after saving; the activity is still saved.
            if (dateEnd.DateTime < DateTime.Today)
            {
                XtraMessageBox.Show(Resource.Common_ActivityPeriodEndCheck, Resource.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            XtraMessageBox.Show(Resource.SavedSuccessfull, Resource.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// A four-column table in which each AddRow fills one row: a caption and an editor, then a
        /// second caption and editor.
        /// </summary>
        private void InitializeComponent()
        {
            var table = new EditTable { Dock = DockStyle.Fill, ColumnCount = 4, AutoScroll = true, Padding = new Padding(6) };
            textName = new TextBox { Width = 400 };
            levelSelector = new UCSelectCustomerLevel { Width = 200 };
            dateStart = new DateEdit { Width = 120 };
            dateEnd = new DateEdit { Width = 120 };
            dateBase1Start = new DateEdit { Width = 120 };
            dateBase1End = new DateEdit { Width = 120 };
            dateBase2Start = new DateEdit { Width = 120 };
            dateBase2End = new DateEdit { Width = 120 };
            numMonitoring = new NumericUpDown { Width = 60, Maximum = 24 };
            checkApproved = new CheckBox { Text = "Утверждена", AutoSize = true };
            textDescription = new TextBox { Width = 400, Height = 60, Multiline = true };
            // The channel is the template's: shown, not edited.
            comboChanel = new ComboBox { Width = 200, DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false };
            buttonSave = new SimpleButton { Text = "Сохранить", Width = 110 };
            buttonSave.Click += buttonSave_Click;

            AddRow(table, "Название", textName, null, null);
            AddRow(table, "Уровень", levelSelector, "Канал", comboChanel);
            AddRow(table, "Начало", dateStart, "Окончание", dateEnd);
            AddRow(table, "Базовый период 1 с", dateBase1Start, "по", dateBase1End);
            AddRow(table, "Базовый период 2 с", dateBase2Start, "по", dateBase2End);
            AddRow(table, "Мониторинг после, мес.", numMonitoring, null, checkApproved);
            AddRow(table, "Описание", textDescription, null, null);
            AddRow(table, null, buttonSave, null, null);
            Controls.Add(table);
        }

        /// <summary> A date of the data base; an empty one leaves the editor as it is </summary>
        private static void SetDate(DateEdit edit, object value)
        {
            // Null and DBNull leave the editor unchanged.
            if (value != null && value != DBNull.Value)
            {
                edit.DateTime = ConvertEx.ToDateTime(value);
            }
        }

        private static void AddRow(TableLayoutPanel table, string caption, Control editor, string caption2, Control editor2)
        {
            // A missing caption becomes an empty caption and a missing editor a blank Label, so
            // every row takes exactly four cells and the columns line up.
            table.Controls.Add(ActivityListControl.Caption(caption ?? string.Empty));
            table.Controls.Add(editor);
            table.Controls.Add(ActivityListControl.Caption(caption2 ?? string.Empty));
            table.Controls.Add(editor2 ?? new Label());
        }
    }
}
