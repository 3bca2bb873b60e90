/*
 * Holds one template's settings as typed properties filled from a data row. The static Columns
 * table pairs each property name with its column. The DataRow constructor walks that table and
 * uses reflection to set every property whose column is present and not NULL, converting the value
 * to the property's type. The Category and DisplayName attributes group and label the properties
 * when the object is shown in a PropertyGrid, so one object serves both display and binding. The
 * parameterless constructor gives a blank template with empty strings, zeros and false.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;

namespace SyraRix.Reports.MPTemplates
{
    /// <summary>
    /// A template's settings as spDW_MPT_GetTemplateDetails returns them and SaveTemplate sends them;
    /// each field is read from the column named like the procedure parameter it is saved into.
    /// </summary>
    public class TemplateDetailsDTO
    {
        /// <summary>
        /// Keys are property names of this class and values are column names. Every key must name
        /// an existing public property, because the constructor looks it up with GetProperty and
        /// uses the result without a check. A property with no entry here is never read from a row
        /// and keeps its default, so adding a setting needs both a property and an entry.
        /// </summary>
        private static readonly Dictionary<String, String> Columns = new Dictionary<String, String>
        {
            { "FIELD_COMMON_TEMPLATE_ID", "Action_ID" },
            { "FIELD_COMMON_APPROVER", "isApproved" },
            { "FIELD_ACTION_NAME", "Action_Name" },
            { "FIELD_ACTION_TYPE", "ActionType_ID" },
            { "FIELD_ACTION_LEVEL", "Action_Level" },
            { "FIELD_ACTION_CHANNEL", "ChanelType_ID" },
            { "FIELD_ACTION_DESCRIPTION", "Action_Description" },
            { "FIELD_ACTION_CHANGE", "DisableChangeActivityDescription" },
            { "FIELD_POSITION_INITIATOR", "Initiator" },
            { "FIELD_POSITION_PLANNER", "Planner" },
            { "FIELD_POSITION_CONTROLLER", "Controller" },
            { "FIELD_POSITION_APPROVER", "Approver" },
            { "FIELD_POSITION_EXECUTOR", "Executor" },
            { "FIELD_POSITION_CHECKER", "OlChecker" },
            { "FIELD_PROMO_CASCADE", "OL_Edit_Cascade" },
            { "FIELD_PROMO_MANUALLY", "OL_Add_Manually" },
            { "FIELD_PROMO_CHECK_TR", "OL_Check_TR" },
            { "FIELD_CONTROL_CASCADE", "Cnt_Edit_Cascade" },
            { "FIELD_CONTROL_MANUALLY", "Cnt_Add_Manually" },
            { "FIELD_CONTROL_CHECK_TR", "Cnt_Check_TR" },
            { "FIELD_KPK_SHOW", "isShowMobile" },
            { "FIELD_KPK_CHECK_DATE", "isCheckDateMobile" },
            { "FIELD_KPK_DESCRIPTION", "MobileCommentTemplate" },
            { "FIELD_PERIODS_FROM_TR", "isBaseFromTR" },
            { "FIELD_PERIODS_MONITORING_PERIOD", "Monitoring_After_Action_Month" },
            { "FIELD_PERIODS_ACTION_START_DAY", "Action_Start_Day" },
            { "FIELD_PERIODS_ACTION_START_MONTH", "Action_Start_Month" },
            { "FIELD_PERIODS_ACTION_END_DAY", "Action_End_Day" },
            { "FIELD_PERIODS_ACTION_END_MONTH", "Action_End_Month" },
            { "FIELD_PERIODS_BASE1_START_DAY", "Base1_Start_Day" },
            { "FIELD_PERIODS_BASE1_START_MONTH", "Base1_Start_Month" },
            { "FIELD_PERIODS_BASE1_START_YEAR_OFFSET", "Base1_Start_Year_OffSet" },
            { "FIELD_PERIODS_BASE1_END_DAY", "Base1_End_Day" },
            { "FIELD_PERIODS_BASE1_END_MONTH", "Base1_End_Month" },
            { "FIELD_PERIODS_BASE1_END_YEAR_OFFSET", "Base1_End_Year_OffSet" },
            { "FIELD_PERIODS_BASE2_START_DAY", "Base2_Start_Day" },
            { "FIELD_PERIODS_BASE2_START_MONTH", "Base2_Start_Month" },
            { "FIELD_PERIODS_BASE2_START_YEAR_OFFSET", "Base2_Start_Year_OffSet" },
            { "FIELD_PERIODS_BASE2_END_DAY", "Base2_End_Day" },
            { "FIELD_PERIODS_BASE2_END_MONTH", "Base2_End_Month" },
            { "FIELD_PERIODS_BASE2_END_YEAR_OFFSET", "Base2_End_Year_OffSet" },
            { "FIELD_GOALS_DISABLE_CHANGE_SKU", "DisableChangeSKU" },
            { "FIELD_GOALS_DISABLE_CHANGE_KPI", "DisableChangeKPI" },
            { "FIELD_GOALS_DISABLE_CHANGE_TYPE", "DivTargetByOlType" },
            { "FIELD_GOALS_TARGET_PERIOD_TYPE", "TargetPeriodType" },
            { "FIELD_GOALS_TARGET_REGION_TYPE", "TargetRegionType" },
            { "FIELD_GOALS_ALLOW_MULTIPLE_GOALS", "isEnableMoreOneAim" },
        };

        /// <summary>
        /// On save this is overwritten with the page's TemplateId before sending, so the value read
        /// here is not the one saved.
        /// </summary>
        [Category("Общие"), DisplayName("Код шаблона")]
        public Int32 FIELD_COMMON_TEMPLATE_ID { get; set; }
        /// <summary>
        /// Only users with approve access may change this. For others the save restores the value
        /// it had when loaded.
        /// </summary>
        [Category("Общие"), DisplayName("Утвержден")]
        public Boolean FIELD_COMMON_APPROVER { get; set; }
        /// <summary>
        /// Bound to the name text box on the details page; after a save it also becomes the page
        /// caption.
        /// </summary>
        [Category("Активность"), DisplayName("Название")]
        public String FIELD_ACTION_NAME { get; set; }
        /// <summary>
        /// Type, level and channel hold the ids the combo boxes select by value. A type of 0 or
        /// less fails validation.
        /// </summary>
        [Category("Активность"), DisplayName("Тип активности")]
        public Int32 FIELD_ACTION_TYPE { get; set; }
        [Category("Активность"), DisplayName("Уровень")]
        public Int32 FIELD_ACTION_LEVEL { get; set; }
        [Category("Активность"), DisplayName("Канал")]
        public Int32 FIELD_ACTION_CHANNEL { get; set; }
        [Category("Активность"), DisplayName("Описание")]
        public String FIELD_ACTION_DESCRIPTION { get; set; }
        [Category("Активность"), DisplayName("Запретить изменять описание активности")]
        public Boolean FIELD_ACTION_CHANGE { get; set; }
        /// <summary>
        /// The position fields are plain integers with no value list attached, so the property grid
        /// edits them as numbers.
        /// </summary>
        [Category("Должности"), DisplayName("Инициатор")]
        public Int32 FIELD_POSITION_INITIATOR { get; set; }
        [Category("Должности"), DisplayName("Планирующий")]
        public Int32 FIELD_POSITION_PLANNER { get; set; }
        [Category("Должности"), DisplayName("Контролирующий")]
        public Int32 FIELD_POSITION_CONTROLLER { get; set; }
        [Category("Должности"), DisplayName("Утверждающий")]
        public Int32 FIELD_POSITION_APPROVER { get; set; }
        [Category("Должности"), DisplayName("Исполнитель")]
        public Int32 FIELD_POSITION_EXECUTOR { get; set; }
        [Category("Должности"), DisplayName("Проверяющий ТТ")]
        public Int32 FIELD_POSITION_CHECKER { get; set; }
        [Category("Промо ТТ"), DisplayName("Каскадное редактирование")]
        public Boolean FIELD_PROMO_CASCADE { get; set; }
        [Category("Промо ТТ"), DisplayName("Добавление вручную")]
        public Boolean FIELD_PROMO_MANUALLY { get; set; }
        [Category("Промо ТТ"), DisplayName("Проверять по ТР")]
        public Boolean FIELD_PROMO_CHECK_TR { get; set; }
        [Category("Контрольные ТТ"), DisplayName("Каскадное редактирование")]
        public Boolean FIELD_CONTROL_CASCADE { get; set; }
        [Category("Контрольные ТТ"), DisplayName("Добавление вручную")]
        public Boolean FIELD_CONTROL_MANUALLY { get; set; }
        [Category("Контрольные ТТ"), DisplayName("Проверять по ТР")]
        public Boolean FIELD_CONTROL_CHECK_TR { get; set; }
        [Category("КПК"), DisplayName("Показывать на КПК")]
        public Boolean FIELD_KPK_SHOW { get; set; }
        [Category("КПК"), DisplayName("Проверять дату на КПК")]
        public Boolean FIELD_KPK_CHECK_DATE { get; set; }
        [Category("КПК"), DisplayName("Комментарий для КПК")]
        public String FIELD_KPK_DESCRIPTION { get; set; }
        /// <summary>
        /// Day and month pairs and the year offsets of the base periods are plain integers. Nothing
        /// here checks their range, so a value is kept as entered.
        /// </summary>
        [Category("Периоды"), DisplayName("База из ТР")]
        public Boolean FIELD_PERIODS_FROM_TR { get; set; }
        [Category("Периоды"), DisplayName("Мониторинг после активности, мес.")]
        public Int32 FIELD_PERIODS_MONITORING_PERIOD { get; set; }
        [Category("Периоды"), DisplayName("Начало активности: день")]
        public Int32 FIELD_PERIODS_ACTION_START_DAY { get; set; }
        [Category("Периоды"), DisplayName("Начало активности: месяц")]
        public Int32 FIELD_PERIODS_ACTION_START_MONTH { get; set; }
        [Category("Периоды"), DisplayName("Окончание активности: день")]
        public Int32 FIELD_PERIODS_ACTION_END_DAY { get; set; }
        [Category("Периоды"), DisplayName("Окончание активности: месяц")]
        public Int32 FIELD_PERIODS_ACTION_END_MONTH { get; set; }
        [Category("Периоды"), DisplayName("База 1, начало: день")]
        public Int32 FIELD_PERIODS_BASE1_START_DAY { get; set; }
        [Category("Периоды"), DisplayName("База 1, начало: месяц")]
        public Int32 FIELD_PERIODS_BASE1_START_MONTH { get; set; }
        [Category("Периоды"), DisplayName("База 1, начало: смещение года")]
        public Int32 FIELD_PERIODS_BASE1_START_YEAR_OFFSET { get; set; }
        [Category("Периоды"), DisplayName("База 1, окончание: день")]
        public Int32 FIELD_PERIODS_BASE1_END_DAY { get; set; }
        [Category("Периоды"), DisplayName("База 1, окончание: месяц")]
        public Int32 FIELD_PERIODS_BASE1_END_MONTH { get; set; }
        [Category("Периоды"), DisplayName("База 1, окончание: смещение года")]
        public Int32 FIELD_PERIODS_BASE1_END_YEAR_OFFSET { get; set; }
        [Category("Периоды"), DisplayName("База 2, начало: день")]
        public Int32 FIELD_PERIODS_BASE2_START_DAY { get; set; }
        [Category("Периоды"), DisplayName("База 2, начало: месяц")]
        public Int32 FIELD_PERIODS_BASE2_START_MONTH { get; set; }
        [Category("Периоды"), DisplayName("База 2, начало: смещение года")]
        public Int32 FIELD_PERIODS_BASE2_START_YEAR_OFFSET { get; set; }
        [Category("Периоды"), DisplayName("База 2, окончание: день")]
        public Int32 FIELD_PERIODS_BASE2_END_DAY { get; set; }
        [Category("Периоды"), DisplayName("База 2, окончание: месяц")]
        public Int32 FIELD_PERIODS_BASE2_END_MONTH { get; set; }
        [Category("Периоды"), DisplayName("База 2, окончание: смещение года")]
        public Int32 FIELD_PERIODS_BASE2_END_YEAR_OFFSET { get; set; }
        [Category("Цели"), DisplayName("Запретить изменять SKU")]
        public Boolean FIELD_GOALS_DISABLE_CHANGE_SKU { get; set; }
        [Category("Цели"), DisplayName("Запретить изменять KPI")]
        public Boolean FIELD_GOALS_DISABLE_CHANGE_KPI { get; set; }
        [Category("Цели"), DisplayName("Делить цель по типу ТТ")]
        public Boolean FIELD_GOALS_DISABLE_CHANGE_TYPE { get; set; }
        /// <summary>
        /// Target period and region types are kept as raw integers, and no list of allowed values
        /// is held here.
        /// </summary>
        [Category("Цели"), DisplayName("Тип периода цели")]
        public Int32 FIELD_GOALS_TARGET_PERIOD_TYPE { get; set; }
        [Category("Цели"), DisplayName("Тип региона цели")]
        public Int32 FIELD_GOALS_TARGET_REGION_TYPE { get; set; }
        [Category("Цели"), DisplayName("Разрешить несколько целей")]
        public Boolean FIELD_GOALS_ALLOW_MULTIPLE_GOALS { get; set; }

        /// <summary>
        /// Strings start empty rather than null, so the bound text boxes and the property grid show
        /// blank text for a new template. The row constructor calls this first, so NULL string
        /// columns also end up empty.
        /// </summary>
        public TemplateDetailsDTO()
        {
            FIELD_ACTION_NAME = String.Empty;
            FIELD_ACTION_DESCRIPTION = String.Empty;
            FIELD_KPK_DESCRIPTION = String.Empty;
        }

        /// <summary> Fields whose column is missing or NULL keep their defaults </summary>
        public TemplateDetailsDTO(DataRow row) : this()
        {
            // Example: a row whose Action_Name is NULL and whose Action_Level holds 2 leaves
            // FIELD_ACTION_NAME empty and sets FIELD_ACTION_LEVEL to 2. A column absent from the
            // table is skipped the same way.
            foreach (var pair in Columns)
            {
                // Checking Contains first keeps a result set that lacks a column from throwing on
                // the indexer.
                if (row.Table.Columns.Contains(pair.Value) && row[pair.Value] != DBNull.Value)
                {
                    var property = GetType().GetProperty(pair.Key);
                    // Convert.ChangeType turns the database value into the property's type, for
                    // example a short into Int32 or a 0/1 number into Boolean. A value that cannot
                    // convert throws, and the constructor fails.
                    property.SetValue(this, Convert.ChangeType(row[pair.Value], property.PropertyType), null);
                }
            }
        }
    }
}
