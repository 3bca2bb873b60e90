namespace CyvaLia.EVDATRAReportRealization.Properties {
    /// <summary>
    ///   Класс ресурсов со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс был автоматически создан средством "StronglyTypedResourceBuilder"
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CyvaLia.EVDATRAReportRealization.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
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
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Error.
        /// </summary>
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на BSM.
        /// </summary>
        internal static string Execution_BSM {
            get {
                return ResourceManager.GetString("Execution_BSM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на утверждено.
        /// </summary>
        internal static string Execution_LastVisit_false {
            get {
                return ResourceManager.GetString("Execution_LastVisit_false", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Значения получены на основе последнего визита.
        /// </summary>
        internal static string Execution_LastVisit_true {
            get {
                return ResourceManager.GetString("Execution_LastVisit_true", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SD.
        /// </summary>
        internal static string Execution_SD {
            get {
                return ResourceManager.GetString("Execution_SD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Экспортировать все вкладки.
        /// </summary>
        internal static string ExportAllTabs {
            get {
                return ResourceManager.GetString("ExportAllTabs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Error occur during file generation.
        /// </summary>
        internal static string ExportError {
            get {
                return ResourceManager.GetString("ExportError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отсутствует необходимый уровень сотрудника для построения отчета.
        /// </summary>
        internal static string IncorrectStaffLevel {
            get {
                return ResourceManager.GetString("IncorrectStaffLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Info.
        /// </summary>
        internal static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество ТТ.
        /// </summary>
        internal static string KPI_TTCount {
            get {
                return ResourceManager.GetString("KPI_TTCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество визитов.
        /// </summary>
        internal static string KPI_VisitsCount {
            get {
                return ResourceManager.GetString("KPI_VisitsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на MERCH.
        /// </summary>
        internal static string Merch {
            get {
                return ResourceManager.GetString("Merch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на MERCH TT.
        /// </summary>
        internal static string MerchTT {
            get {
                return ResourceManager.GetString("MerchTT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на EVDATRA Report.
        /// </summary>
        internal static string evdatraReportFileName {
            get {
                return ResourceManager.GetString("evdatraReportFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Исполнение.
        /// </summary>
        internal static string RecomendedPrice_SummaryPriceExecution {
            get {
                return ResourceManager.GetString("RecomendedPrice_SummaryPriceExecution", resourceCulture);
            }
        }
        
        internal static string RecommendedPriceReport_ExecutedFormat {
            get {
                return ResourceManager.GetString("RecommendedPriceReport_ExecutedFormat", resourceCulture);
            }
        }
        
        internal static string RecommendedPriceReport_RealFormat {
            get {
                return ResourceManager.GetString("RecommendedPriceReport_RealFormat", resourceCulture);
            }
        }
        
        internal static string RecommendedPriceReport_ReccomendedFormat {
            get {
                return ResourceManager.GetString("RecommendedPriceReport_ReccomendedFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчет EVDATRA.
        /// </summary>
        internal static string ReportName {
            get {
                return ResourceManager.GetString("ReportName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SALES.
        /// </summary>
        internal static string Sales {
            get {
                return ResourceManager.GetString("Sales", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SALES TT.
        /// </summary>
        internal static string SalesTT {
            get {
                return ResourceManager.GetString("SalesTT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Укажите директорию для сохранения отчета.
        /// </summary>
        internal static string SelectFolder {
            get {
                return ResourceManager.GetString("SelectFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вся страна.
        /// </summary>
        internal static string Settings_AllCountry {
            get {
                return ResourceManager.GetString("Settings_AllCountry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка.
        /// </summary>
        internal static string SettingsForm_ValidateData_ErrorHeader {
            get {
                return ResourceManager.GetString("SettingsForm_ValidateData_ErrorHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите период для построения отчета.
        /// </summary>
        internal static string SettingsForm_ValidateData_MonthsEmpty {
            get {
                return ResourceManager.GetString("SettingsForm_ValidateData_MonthsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите не более 12 месяцев для построения отчета.
        /// </summary>
        internal static string SettingsForm_ValidateData_MonthsGreater12 {
            get {
                return ResourceManager.GetString("SettingsForm_ValidateData_MonthsGreater12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Укажите как минимум один регион для построения отчета.
        /// </summary>
        internal static string SettingsForm_ValidateData_RegionEmpty {
            get {
                return ResourceManager.GetString("SettingsForm_ValidateData_RegionEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на BSM.
        /// </summary>
        internal static string StandartBSMShort {
            get {
                return ResourceManager.GetString("StandartBSMShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SD.
        /// </summary>
        internal static string StandartSDShort {
            get {
                return ResourceManager.GetString("StandartSDShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Исполнение.
        /// </summary>
        internal static string TAB_Execution {
            get {
                return ResourceManager.GetString("TAB_Execution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Описание показателей.
        /// </summary>
        internal static string TAB_KPIDescriptions {
            get {
                return ResourceManager.GetString("TAB_KPIDescriptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Рекомендованные цены.
        /// </summary>
        internal static string TAB_RecommendedPrice {
            get {
                return ResourceManager.GetString("TAB_RecommendedPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ТТ Базис.
        /// </summary>
        internal static string TAB_TTBase {
            get {
                return ResourceManager.GetString("TAB_TTBase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Things.
        /// </summary>
        internal static string Things {
            get {
                return ResourceManager.GetString("Things", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пересчитать.
        /// </summary>
        internal static string Recalculate {
            get {
                return ResourceManager.GetString("Recalculate", resourceCulture);
            }
        }
    }
}
