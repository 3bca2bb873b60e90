namespace SyraRix.Reports.MarketProgramms {
    using System;
    
    
    /// <summary>
    ///   Класс ресурсов со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        /// <summary>
        /// Holds the ResourceManager once it has been created. Every property in this class looks
        /// up through it, so it is built on first use and then reused for the life of the
        /// AppDomain.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Holds the culture passed to every lookup. While it is null, ResourceManager uses the
        /// calling thread's CurrentUICulture, so each thread can get captions in its own UI
        /// language.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is built lazily, the first time any resource property is read, and
                // not when the type loads.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the manifest name of the embedded .resources file,
                    // which is the namespace plus the file name. If the namespace or the .resx
                    // file is renamed without this string, every lookup throws
                    // MissingManifestResourceException when no neutral resources are found.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SyraRix.Reports.MarketProgramms.Resource", typeof(Resource).Assembly);
                    // The instance goes into a local before it is stored, so readers never see a
                    // half-built manager through the field.
                    resourceMan = temp;
                }
                // Every later call returns the same instance, so satellite assemblies and resource
                // sets already loaded are reused.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурсов со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // A null result means no override is set and lookups follow the thread's
                // CurrentUICulture.
                return resourceCulture;
            }
            set {
                // Setting this changes the language of every string and image in this class for
                // all threads at once. Setting it back to null restores per-thread culture.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0}: Продолжительность активности пересекается (после уменьшения) с более чем одной ТТ..
        /// </summary>
        internal static string ActivityDetailsControl_SaveActivity_Common_CantDecreaseEndDate {
            get {
                // Each key literal must match the name in the .resx exactly. A key the manager
                // does not find returns null and does not throw. This text has a {0} placeholder,
                // so callers pass it through string.Format with one argument.
                return ResourceManager.GetString("ActivityDetailsControl_SaveActivity_Common_CantDecreaseEndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0}: Дата окончания должна быть позже чем &quot;До&quot; базового периода активности на ТТ..
        /// </summary>
        internal static string ActivityDetailsControl_SaveActivity_Common_InvalidEndDate {
            get {
                // The text has a {0} placeholder and needs one format argument. Without it,
                // string.Format leaves the braces in the shown text or throws if the count does
                // not match.
                return ResourceManager.GetString("ActivityDetailsControl_SaveActivity_Common_InvalidEndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0}: Дата начала активности не может быть меньше текущей даты.
        /// </summary>
        internal static string ActivityDetailsControl_SaveActivity_Common_StartDate_NotLess_Current {
            get {
                return ResourceManager.GetString("ActivityDetailsControl_SaveActivity_Common_StartDate_NotLess_Current", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0}: Дата окончания механики не входит в период активности на ТТ..
        /// </summary>
        internal static string ActivityDetailsControl_SaveActivity_InvalidActionEndDate {
            get {
                return ResourceManager.GetString("ActivityDetailsControl_SaveActivity_InvalidActionEndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0}: Дата окончания механики не может быть меньше чем на первоначально закрепленной ТТ..
        /// </summary>
        internal static string ActivityDetailsControl_SaveActivity_InvalidActionEndDate_LessThanOriginal {
            get {
                return ResourceManager.GetString("ActivityDetailsControl_SaveActivity_InvalidActionEndDate_LessThanOriginal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0}: Дата окончания активности по цене не входит в период активности на ТТ..
        /// </summary>
        internal static string ActivityDetailsControl_SaveActivity_Price_InvalidEndDate {
            get {
                return ResourceManager.GetString("ActivityDetailsControl_SaveActivity_Price_InvalidEndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Список активностей.
        /// </summary>
        internal static string ActivitytList {
            get {
                // The key is spelled the same as the property name, so a rename has to change the
                // .resx entry, this literal and the property together.
                return ResourceManager.GetString("ActivitytList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap add {
            get {
                // GetObject returns null when the key is missing, so this property can return
                // null.
                object obj = ResourceManager.GetObject("add", resourceCulture);
                // A cast of null gives null, but an entry stored as any type other than Bitmap
                // throws InvalidCastException here.
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все каналы.
        /// </summary>
        internal static string AllChannels {
            get {
                return ResourceManager.GetString("AllChannels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Применить.
        /// </summary>
        internal static string Apply {
            get {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отмена.
        /// </summary>
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нельзя удалить активность для подтвержденных ТТ..
        /// </summary>
        internal static string CantDeleteConfirmedTT {
            get {
                return ResourceManager.GetString("CantDeleteConfirmedTT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нельзя удалить, так как точки уже подтверждены дистрибьютором..
        /// </summary>
        internal static string CantDeleteConfirmedTTMultiple {
            get {
                return ResourceManager.GetString("CantDeleteConfirmedTTMultiple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Некоторые точки уже подтверждены дистрибьютором. Данные для этих ТТ не будут удалены..
        /// </summary>
        internal static string CantDeleteSomeConfirmedTT {
            get {
                return ResourceManager.GetString("CantDeleteSomeConfirmedTT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap check {
            get {
                object obj = ResourceManager.GetObject("check", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при вставке из буфера обмена. Вставлен пустой документ..
        /// </summary>
        internal static string ClipboardEmptyError {
            get {
                return ResourceManager.GetString("ClipboardEmptyError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Некорректные данные в Excel или отсутствует необходимый столбец..
        /// </summary>
        internal static string ClipboardParseError {
            get {
                return ResourceManager.GetString("ClipboardParseError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный временной период в активности выходит за проанализированный период..
        /// </summary>
        internal static string Common_ActivityPeriodAfterBasePeriodCheck {
            get {
                return ResourceManager.GetString("Common_ActivityPeriodAfterBasePeriodCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный временной период активности находится в прошлом, расчёт целей в таком активности не производится..
        /// </summary>
        internal static string Common_ActivityPeriodEndCheck {
            get {
                return ResourceManager.GetString("Common_ActivityPeriodEndCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создатель плана.
        /// </summary>
        internal static string Common_Creator {
            get {
                return ResourceManager.GetString("Common_Creator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный временной период компенсации выходит за проанализированный период..
        /// </summary>
        internal static string Common_PriceActivityPeriodEndCheck {
            get {
                return ResourceManager.GetString("Common_PriceActivityPeriodEndCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Могут применяться только &lt;=4 типов механик.
        /// </summary>
        internal static string Config_IncorrectMechnics {
            get {
                // The limit shown to the user is fixed in the resource text. Changing the limit in
                // the validation code does not change this message.
                return ResourceManager.GetString("Config_IncorrectMechnics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не указаны механики для активности..
        /// </summary>
        internal static string Config_IncorrectNoMevhanics {
            get {
                // The key literal has to stay spelled exactly as the .resx entry, even where that
                // spelling differs from the surrounding names.
                return ResourceManager.GetString("Config_IncorrectNoMevhanics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не может применяться только одна механика.
        /// </summary>
        internal static string Config_IncorrectOnlyOneMechnic {
            get {
                // The key literal has to stay spelled exactly as the .resx entry.
                return ResourceManager.GetString("Config_IncorrectOnlyOneMechnic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вы уверены, что хотите удалить активность?.
        /// </summary>
        internal static string ConfirmActivityDelete {
            get {
                return ResourceManager.GetString("ConfirmActivityDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вы уверены, что хотите сохранить изменения?.
        /// </summary>
        internal static string ConfirmSaveAim {
            get {
                return ResourceManager.GetString("ConfirmSaveAim", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка в процессе получения подкриплённых ТТ.
        /// </summary>
        internal static string ControlGroup_Error {
            get {
                return ResourceManager.GetString("ControlGroup_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статистика по подкриплённым ТТ.
        /// </summary>
        internal static string ControlGroup_Statistics {
            get {
                return ResourceManager.GetString("ControlGroup_Statistics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные собираются…
        ///Это может занять некоторое время, пожалуйста, подождите!
        ///
        ///.
        /// </summary>
        internal static string ControlGroup_Statistics_Wait {
            // This value keeps its trailing line breaks, so it differs from ControlGroup_Wait only
            // by the trailing blank lines.
            get {
                return ResourceManager.GetString("ControlGroup_Statistics_Wait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные собираются…
        ///Это может занять некоторое время, пожалуйста, подождите!.
        /// </summary>
        internal static string ControlGroup_Wait {
            get {
                return ResourceManager.GetString("ControlGroup_Wait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap copy {
            get {
                object obj = ResourceManager.GetObject("copy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отмена.
        /// </summary>
        internal static string CustomFilterDialogCancelButton {
            get {
                return ResourceManager.GetString("CustomFilterDialogCancelButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пользовательский фильтр.
        /// </summary>
        internal static string CustomFilterDialogCaption {
            get {
                return ResourceManager.GetString("CustomFilterDialogCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пусто.
        /// </summary>
        internal static string CustomFilterDialogConditionBlanks {
            get {
                return ResourceManager.GetString("CustomFilterDialogConditionBlanks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Равно.
        /// </summary>
        internal static string CustomFilterDialogConditionEQU {
            get {
                return ResourceManager.GetString("CustomFilterDialogConditionEQU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Больше.
        /// </summary>
        internal static string CustomFilterDialogConditionGT {
            get {
                return ResourceManager.GetString("CustomFilterDialogConditionGT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Больше или равно.
        /// </summary>
        internal static string CustomFilterDialogConditionGTE {
            get {
                return ResourceManager.GetString("CustomFilterDialogConditionGTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Похоже.
        /// </summary>
        internal static string CustomFilterDialogConditionLike {
            get {
                return ResourceManager.GetString("CustomFilterDialogConditionLike", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Меньше.
        /// </summary>
        internal static string CustomFilterDialogConditionLT {
            get {
                return ResourceManager.GetString("CustomFilterDialogConditionLT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Меньше или равно.
        /// </summary>
        internal static string CustomFilterDialogConditionLTE {
            get {
                return ResourceManager.GetString("CustomFilterDialogConditionLTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не равно.
        /// </summary>
        internal static string CustomFilterDialogConditionNEQ {
            get {
                return ResourceManager.GetString("CustomFilterDialogConditionNEQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не пусто.
        /// </summary>
        internal static string CustomFilterDialogConditionNonBlanks {
            get {
                return ResourceManager.GetString("CustomFilterDialogConditionNonBlanks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не похоже.
        /// </summary>
        internal static string CustomFilterDialogConditionNotLike {
            get {
                return ResourceManager.GetString("CustomFilterDialogConditionNotLike", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на  необходимо выбрать.
        /// </summary>
        internal static string CustomFilterDialogEmptyOperator {
            get {
                // The text starts with a space, so it is meant to be appended directly after a
                // field or column name with no separator added.
                return ResourceManager.GetString("CustomFilterDialogEmptyOperator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на  должно быть введено..
        /// </summary>
        internal static string CustomFilterDialogEmptyValue {
            get {
                // The text starts with a space, so it is meant to follow a field name directly.
                return ResourceManager.GetString("CustomFilterDialogEmptyValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Применить фильтр {0}.
        /// </summary>
        internal static string CustomFilterDialogFormCaption {
            get {
                // Takes one format argument, which is put into the caption.
                return ResourceManager.GetString("CustomFilterDialogFormCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на и.
        /// </summary>
        internal static string CustomFilterDialogRadioAnd {
            get {
                return ResourceManager.GetString("CustomFilterDialogRadioAnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на или.
        /// </summary>
        internal static string CustomFilterDialogRadioOr {
            get {
                return ResourceManager.GetString("CustomFilterDialogRadioOr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Группы.
        /// </summary>
        internal static string CustomizationBands {
            get {
                return ResourceManager.GetString("CustomizationBands", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройка.
        /// </summary>
        internal static string CustomizationCaption {
            get {
                return ResourceManager.GetString("CustomizationCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Столбцы.
        /// </summary>
        internal static string CustomizationColumns {
            get {
                return ResourceManager.GetString("CustomizationColumns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Очистить.
        /// </summary>
        internal static string DateEditClear {
            get {
                return ResourceManager.GetString("DateEditClear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сегодня.
        /// </summary>
        internal static string DateEditToday {
            get {
                return ResourceManager.GetString("DateEditToday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap delete {
            get {
                object obj = ResourceManager.GetObject("delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вы уверены, что хотите удалить удалить?.
        /// </summary>
        internal static string DeleteConfirmation {
            get {
                return ResourceManager.GetString("DeleteConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap edit {
            get {
                object obj = ResourceManager.GetObject("edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка.
        /// </summary>
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Активность с таким именем уже существует.
        /// </summary>
        internal static string ErrorActivityWithThisNameExists {
            get {
                return ResourceManager.GetString("ErrorActivityWithThisNameExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Регион для М3 должен быть указан только один..
        /// </summary>
        internal static string ErrorM3AndRegion {
            get {
                return ResourceManager.GetString("ErrorM3AndRegion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Excel_24 {
            get {
                object obj = ResourceManager.GetObject("Excel_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Поле должно быть заполнено.
        /// </summary>
        internal static string FieldEmptyError {
            get {
                return ResourceManager.GetString("FieldEmptyError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение должно быть больше 0.
        /// </summary>
        internal static string FieldLessThanOrEqualsZeroError {
            get {
                return ResourceManager.GetString("FieldLessThanOrEqualsZeroError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Применить.
        /// </summary>
        internal static string FilterBuilderApplyButton {
            get {
                return ResourceManager.GetString("FilterBuilderApplyButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отменить.
        /// </summary>
        internal static string FilterBuilderCancelButton {
            get {
                return ResourceManager.GetString("FilterBuilderCancelButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Редактор фильтра.
        /// </summary>
        internal static string FilterBuilderCaption {
            get {
                return ResourceManager.GetString("FilterBuilderCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Любой из.
        /// </summary>
        internal static string FilterClauseAnyOf {
            get {
                return ResourceManager.GetString("FilterClauseAnyOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начинается с.
        /// </summary>
        internal static string FilterClauseBeginsWith {
            get {
                return ResourceManager.GetString("FilterClauseBeginsWith", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Между.
        /// </summary>
        internal static string FilterClauseBetween {
            get {
                return ResourceManager.GetString("FilterClauseBetween", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на И.
        /// </summary>
        internal static string FilterClauseBetweenAnd {
            get {
                return ResourceManager.GetString("FilterClauseBetweenAnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Содержит.
        /// </summary>
        internal static string FilterClauseContains {
            get {
                return ResourceManager.GetString("FilterClauseContains", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не содержит.
        /// </summary>
        internal static string FilterClauseDoesNotContain {
            get {
                return ResourceManager.GetString("FilterClauseDoesNotContain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не равно.
        /// </summary>
        internal static string FilterClauseDoesNotEqual {
            get {
                return ResourceManager.GetString("FilterClauseDoesNotEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заканчивается на.
        /// </summary>
        internal static string FilterClauseEndsWith {
            get {
                return ResourceManager.GetString("FilterClauseEndsWith", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Равно.
        /// </summary>
        internal static string FilterClauseEquals {
            get {
                return ResourceManager.GetString("FilterClauseEquals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Больше.
        /// </summary>
        internal static string FilterClauseGreater {
            get {
                return ResourceManager.GetString("FilterClauseGreater", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Больше или равно.
        /// </summary>
        internal static string FilterClauseGreaterOrEqual {
            get {
                return ResourceManager.GetString("FilterClauseGreaterOrEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не пусто.
        /// </summary>
        internal static string FilterClauseIsNotNull {
            get {
                return ResourceManager.GetString("FilterClauseIsNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пусто.
        /// </summary>
        internal static string FilterClauseIsNull {
            get {
                return ResourceManager.GetString("FilterClauseIsNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Меньше.
        /// </summary>
        internal static string FilterClauseLess {
            get {
                return ResourceManager.GetString("FilterClauseLess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Меньше или равно.
        /// </summary>
        internal static string FilterClauseLessOrEqual {
            get {
                return ResourceManager.GetString("FilterClauseLessOrEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ни одного из.
        /// </summary>
        internal static string FilterClauseNoneOf {
            get {
                return ResourceManager.GetString("FilterClauseNoneOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не между.
        /// </summary>
        internal static string FilterClauseNotBetween {
            get {
                return ResourceManager.GetString("FilterClauseNotBetween", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не похоже.
        /// </summary>
        internal static string FilterClauseNotLike {
            get {
                return ResourceManager.GetString("FilterClauseNotLike", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &apos;{0}&apos; &lt;= [{1}] &lt;= &apos;{2}&apos;.
        /// </summary>
        internal static string FilterCriteriaToStringBetween {
            get {
                // Takes three format arguments, the value, the column and the upper value, in that
                // order.
                return ResourceManager.GetString("FilterCriteriaToStringBetween", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &apos;{0}&apos; &amp; &apos;{1}&apos;.
        /// </summary>
        internal static string FilterCriteriaToStringBinaryOperatorBitwiseAnd {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringBinaryOperatorBitwiseAnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &apos;{0}&apos; | &apos;{1}&apos;.
        /// </summary>
        internal static string FilterCriteriaToStringBinaryOperatorBitwiseOr {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringBinaryOperatorBitwiseOr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &apos;{0}&apos; ^ &apos;{1}&apos;.
        /// </summary>
        internal static string FilterCriteriaToStringBinaryOperatorBitwiseXor {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringBinaryOperatorBitwiseXor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &apos;{0}&apos; = &apos;{1}&apos;.
        /// </summary>
        internal static string FilterCriteriaToStringBinaryOperatorEqual {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringBinaryOperatorEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &apos;{0}&apos; &gt; &apos;{1}&apos;.
        /// </summary>
        internal static string FilterCriteriaToStringBinaryOperatorGreater {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringBinaryOperatorGreater", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &apos;{0}&apos; &gt;= &apos;{1}&apos;.
        /// </summary>
        internal static string FilterCriteriaToStringBinaryOperatorGreaterOrEqual {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringBinaryOperatorGreaterOrEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &apos;{0}&apos; &lt; &apos;{1}&apos;.
        /// </summary>
        internal static string FilterCriteriaToStringBinaryOperatorLess {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringBinaryOperatorLess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &apos;{0}&apos; &lt;= &apos;{1}&apos;.
        /// </summary>
        internal static string FilterCriteriaToStringBinaryOperatorLessOrEqual {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringBinaryOperatorLessOrEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [{0}] Похоже &apos;{1}&apos;.
        /// </summary>
        internal static string FilterCriteriaToStringBinaryOperatorLike {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringBinaryOperatorLike", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &apos;{0}&apos; != &apos;{1}&apos;.
        /// </summary>
        internal static string FilterCriteriaToStringBinaryOperatorNotEqual {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringBinaryOperatorNotEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Больше чем в этом году.
        /// </summary>
        internal static string FilterCriteriaToStringFunctionIsOutlookIntervalBeyondThisYear {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringFunctionIsOutlookIntervalBeyondThisYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Раньше в этом месяце.
        /// </summary>
        internal static string FilterCriteriaToStringFunctionIsOutlookIntervalEarlierThisMonth {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringFunctionIsOutlookIntervalEarlierThisMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ранее на этой неделе.
        /// </summary>
        internal static string FilterCriteriaToStringFunctionIsOutlookIntervalEarlierThisWeek {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringFunctionIsOutlookIntervalEarlierThisWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ранее в этом году.
        /// </summary>
        internal static string FilterCriteriaToStringFunctionIsOutlookIntervalEarlierThisYear {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringFunctionIsOutlookIntervalEarlierThisYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прошлая неделя.
        /// </summary>
        internal static string FilterCriteriaToStringFunctionIsOutlookIntervalLastWeek {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringFunctionIsOutlookIntervalLastWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Позднее в этом месяце.
        /// </summary>
        internal static string FilterCriteriaToStringFunctionIsOutlookIntervalLaterThisMonth {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringFunctionIsOutlookIntervalLaterThisMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Позднее на этой неделе.
        /// </summary>
        internal static string FilterCriteriaToStringFunctionIsOutlookIntervalLaterThisWeek {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringFunctionIsOutlookIntervalLaterThisWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Позже в этом году.
        /// </summary>
        internal static string FilterCriteriaToStringFunctionIsOutlookIntervalLaterThisYear {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringFunctionIsOutlookIntervalLaterThisYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На следующей неделе.
        /// </summary>
        internal static string FilterCriteriaToStringFunctionIsOutlookIntervalNextWeek {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringFunctionIsOutlookIntervalNextWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на До этого года.
        /// </summary>
        internal static string FilterCriteriaToStringFunctionIsOutlookIntervalPriorThisYear {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringFunctionIsOutlookIntervalPriorThisYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сегодня.
        /// </summary>
        internal static string FilterCriteriaToStringFunctionIsOutlookIntervalToday {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringFunctionIsOutlookIntervalToday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Завтра.
        /// </summary>
        internal static string FilterCriteriaToStringFunctionIsOutlookIntervalTomorrow {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringFunctionIsOutlookIntervalTomorrow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вчера.
        /// </summary>
        internal static string FilterCriteriaToStringFunctionIsOutlookIntervalYesterday {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringFunctionIsOutlookIntervalYesterday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на И.
        /// </summary>
        internal static string FilterCriteriaToStringGroupOperatorAnd {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringGroupOperatorAnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [{0}] In ({0}).
        /// </summary>
        internal static string FilterCriteriaToStringIn {
            get {
                // Uses {0} in both places, so a single format argument fills the column and the
                // list.
                return ResourceManager.GetString("FilterCriteriaToStringIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не.
        /// </summary>
        internal static string FilterCriteriaToStringUnaryOperatorNot {
            get {
                return ResourceManager.GetString("FilterCriteriaToStringUnaryOperatorNot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Условие DateTime.
        /// </summary>
        internal static string FilterDateTimeOperatorMenuCaption {
            get {
                return ResourceManager.GetString("FilterDateTimeOperatorMenuCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выражение еще не задано.
        ///Пожалуйста, введите выражение.
        /// </summary>
        internal static string FilterEmptyEnter {
            get {
                return ResourceManager.GetString("FilterEmptyEnter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выражение еще не задано.
        ///Пожалуйста, задайте значение для параметра..
        /// </summary>
        internal static string FilterEmptyParameter {
            get {
                return ResourceManager.GetString("FilterEmptyParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выражение еще не задано.
        ///Пожалуйста, введите значение в указанное поле..
        /// </summary>
        internal static string FilterEmptyValue {
            get {
                return ResourceManager.GetString("FilterEmptyValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ну.
        /// </summary>
        internal static string FilterGroupAnd {
            get {
                return ResourceManager.GetString("FilterGroupAnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не И.
        /// </summary>
        internal static string FilterGroupNotAnd {
            get {
                return ResourceManager.GetString("FilterGroupNotAnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не Или.
        /// </summary>
        internal static string FilterGroupNotOr {
            get {
                return ResourceManager.GetString("FilterGroupNotOr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Или.
        /// </summary>
        internal static string FilterGroupOr {
            get {
                return ResourceManager.GetString("FilterGroupOr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить параметр....
        /// </summary>
        internal static string FilterMenuAddNewParameter {
            get {
                return ResourceManager.GetString("FilterMenuAddNewParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Очистить все.
        /// </summary>
        internal static string FilterMenuClearAll {
            get {
                return ResourceManager.GetString("FilterMenuClearAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить условие.
        /// </summary>
        internal static string FilterMenuConditionAdd {
            get {
                return ResourceManager.GetString("FilterMenuConditionAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить группу.
        /// </summary>
        internal static string FilterMenuGroupAdd {
            get {
                return ResourceManager.GetString("FilterMenuGroupAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить Строку.
        /// </summary>
        internal static string FilterMenuRowRemove {
            get {
                return ResourceManager.GetString("FilterMenuRowRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Точно.
        /// </summary>
        internal static string FilterOutlookDateText {
            get {
                return ResourceManager.GetString("FilterOutlookDateText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройка.
        /// </summary>
        internal static string FilterPanelCustomizeButton {
            get {
                return ResourceManager.GetString("FilterPanelCustomizeButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Показать все.
        /// </summary>
        internal static string FilterShowAll {
            get {
                return ResourceManager.GetString("FilterShowAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить условие.
        /// </summary>
        internal static string FilterToolTipElementAdd {
            get {
                return ResourceManager.GetString("FilterToolTipElementAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить параметр.
        /// </summary>
        internal static string FilterToolTipKeysAdd {
            get {
                return ResourceManager.GetString("FilterToolTipKeysAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить параметр.
        /// </summary>
        internal static string FilterToolTipKeysRemove {
            get {
                return ResourceManager.GetString("FilterToolTipKeysRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить группу.
        /// </summary>
        internal static string FilterToolTipNodeAdd {
            get {
                return ResourceManager.GetString("FilterToolTipNodeAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить значение.
        /// </summary>
        internal static string FilterToolTipNodeRemove {
            get {
                return ResourceManager.GetString("FilterToolTipNodeRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип параметра.
        /// </summary>
        internal static string FilterToolTipValueType {
            get {
                return ResourceManager.GetString("FilterToolTipValueType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на VTT после, %.
        /// </summary>
        internal static string Goals_lblAverageVTTAfter {
            get {
                return ResourceManager.GetString("Goals_lblAverageVTTAfter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на VTT до, %.
        /// </summary>
        internal static string Goals_lblAverageVTTBefore {
            get {
                return ResourceManager.GetString("Goals_lblAverageVTTBefore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Средняя VTT с конкурентами%.
        /// </summary>
        internal static string Goals_lblAverageVTTWithMarket {
            get {
                return ResourceManager.GetString("Goals_lblAverageVTTWithMarket", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Плановый % привлекаемых ТТ.
        /// </summary>
        internal static string Goals_lblPlanedAdressesInclude {
            get {
                return ResourceManager.GetString("Goals_lblPlanedAdressesInclude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Плановый объём (дал).
        /// </summary>
        internal static string Goals_lblPlanedQuantity {
            get {
                return ResourceManager.GetString("Goals_lblPlanedQuantity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0}: Значения KPI должны быть заполнены.
        /// </summary>
        internal static string GoalsConfig_InvalidKPISummaryValue {
            get {
                // Takes one format argument, which is put in front of the message.
                return ResourceManager.GetString("GoalsConfig_InvalidKPISummaryValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перетащите заголовок столбца сюда для группировки.
        /// </summary>
        internal static string GridGroupPanelText {
            get {
                return ResourceManager.GetString("GridGroupPanelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Информация.
        /// </summary>
        internal static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оптимальный размер.
        /// </summary>
        internal static string MenuColumnBestFit {
            get {
                return ResourceManager.GetString("MenuColumnBestFit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оптимальный размер (все столбцы).
        /// </summary>
        internal static string MenuColumnBestFitAllColumns {
            get {
                return ResourceManager.GetString("MenuColumnBestFitAllColumns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Очистить фильтр.
        /// </summary>
        internal static string MenuColumnClearFilter {
            get {
                return ResourceManager.GetString("MenuColumnClearFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Очистить сортировку.
        /// </summary>
        internal static string MenuColumnClearSorting {
            get {
                return ResourceManager.GetString("MenuColumnClearSorting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройка столбцов....
        /// </summary>
        internal static string MenuColumnColumnCustomization {
            get {
                return ResourceManager.GetString("MenuColumnColumnCustomization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Редактор фильтра....
        /// </summary>
        internal static string MenuColumnFilterEditor {
            get {
                return ResourceManager.GetString("MenuColumnFilterEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Группировать по этому столбцу.
        /// </summary>
        internal static string MenuColumnGroup {
            get {
                return ResourceManager.GetString("MenuColumnGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Убрать этот столбец.
        /// </summary>
        internal static string MenuColumnRemoveColumn {
            get {
                return ResourceManager.GetString("MenuColumnRemoveColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Показать столбцы....
        /// </summary>
        internal static string MenuColumnShowColumn {
            get {
                return ResourceManager.GetString("MenuColumnShowColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на По возрастанию.
        /// </summary>
        internal static string MenuColumnSortAscending {
            get {
                return ResourceManager.GetString("MenuColumnSortAscending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на По убыванию.
        /// </summary>
        internal static string MenuColumnSortDescending {
            get {
                return ResourceManager.GetString("MenuColumnSortDescending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разгруппировать.
        /// </summary>
        internal static string MenuColumnUnGroup {
            get {
                return ResourceManager.GetString("MenuColumnUnGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Убрать группу по этому столбцу.
        /// </summary>
        internal static string MenuGroupPanelClearGrouping {
            get {
                return ResourceManager.GetString("MenuGroupPanelClearGrouping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Свернуть все группы.
        /// </summary>
        internal static string MenuGroupPanelFullCollapse {
            get {
                return ResourceManager.GetString("MenuGroupPanelFullCollapse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Развернуть все группы.
        /// </summary>
        internal static string MenuGroupPanelFullExpand {
            get {
                return ResourceManager.GetString("MenuGroupPanelFullExpand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скрыть область группирования.
        /// </summary>
        internal static string MenuGroupPanelHide {
            get {
                return ResourceManager.GetString("MenuGroupPanelHide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Показать панель группирования.
        /// </summary>
        internal static string MenuGroupPanelShow {
            get {
                return ResourceManager.GetString("MenuGroupPanelShow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавление новой.
        /// </summary>
        internal static string NewDetailsTabName {
            get {
                return ResourceManager.GetString("NewDetailsTabName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Точки продаж не были обработаны..
        /// </summary>
        internal static string POCIsNotParsed {
            get {
                return ResourceManager.GetString("POCIsNotParsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на (оба).
        /// </summary>
        internal static string PopupFilterAll {
            get {
                return ResourceManager.GetString("PopupFilterAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на (пусто).
        /// </summary>
        internal static string PopupFilterBlanks {
            get {
                return ResourceManager.GetString("PopupFilterBlanks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на (особый...).
        /// </summary>
        internal static string PopupFilterCustom {
            get {
                return ResourceManager.GetString("PopupFilterCustom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на (не пусто).
        /// </summary>
        internal static string PopupFilterNonBlanks {
            get {
                return ResourceManager.GetString("PopupFilterNonBlanks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap save {
            get {
                object obj = ResourceManager.GetObject("save", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные успешно сохранены!.
        /// </summary>
        internal static string SavedSuccessfull {
            get {
                return ResourceManager.GetString("SavedSuccessfull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При сохранении данных произошла ошибка!.
        /// </summary>
        internal static string SaveError {
            get {
                return ResourceManager.GetString("SaveError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные на вкладках &quot;{0}&quot; содержат некорректные данные. Исправьте ошибки и сохраните.
        /// </summary>
        internal static string SaveInvalidDataManyTabs {
            get {
                // Takes one format argument, the tab names, which the caller joins into a single
                // string.
                return ResourceManager.GetString("SaveInvalidDataManyTabs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные на вкладке &quot;{0}&quot; содержат некорректные данные. Исправьте ошибки и сохраните.
        /// </summary>
        internal static string SaveInvalidDataOneTab {
            get {
                // Takes one format argument, the tab name.
                return ResourceManager.GetString("SaveInvalidDataOneTab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общие.
        /// </summary>
        internal static string TabCommon {
            get {
                return ResourceManager.GetString("TabCommon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Группа контроля.
        /// </summary>
        internal static string TabControlGroup {
            get {
                return ResourceManager.GetString("TabControlGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цели.
        /// </summary>
        internal static string TabGoals {
            get {
                return ResourceManager.GetString("TabGoals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Конфигурирование целей.
        /// </summary>
        internal static string TabGoalsConfig {
            get {
                return ResourceManager.GetString("TabGoalsConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Максимальные объёмы продаж, %.
        /// </summary>
        internal static string TabMaxCount {
            get {
                return ResourceManager.GetString("TabMaxCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Компенсация на накладной.
        /// </summary>
        internal static string TabOnInvoice {
            get {
                return ResourceManager.GetString("TabOnInvoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отбор участников.
        /// </summary>
        internal static string TabPromoGroup {
            get {
                return ResourceManager.GetString("TabPromoGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Upload {
            get {
                object obj = ResourceManager.GetObject("Upload", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Предупреждение.
        /// </summary>
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отмена.
        /// </summary>
        internal static string XtraMessageBoxCancelButtonText {
            get {
                return ResourceManager.GetString("XtraMessageBoxCancelButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет.
        /// </summary>
        internal static string XtraMessageBoxNoButtonText {
            get {
                return ResourceManager.GetString("XtraMessageBoxNoButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Да.
        /// </summary>
        internal static string XtraMessageBoxYesButtonText {
            get {
                return ResourceManager.GetString("XtraMessageBoxYesButtonText", resourceCulture);
            }
        }
    }
}
