/*
 * Holds process-wide settings and the user-facing message texts for the report module. root is
 * joined to file names with no separator in between, so it relies on BaseDirectory ending in a
 * directory separator.
 */
using System;

namespace CyvaLia
{
    static class ALLERELConst
    {
        public static string root 
        {
            get {
                return AppDomain.CurrentDomain.BaseDirectory;
            }    
        }
        public static bool IsSkin = false;
        public static int CommandTimeout = 900;
        public static string frptexlReport = "TRAUReport.xls";
        /// <summary>
        /// This is the pivot layout file that ReportOptions saves and restores, and it lives beside
        /// the executable.
        /// </summary>
        public static string frptoptReport = "TRAUReport.xml";
        public static string msgNoHelp = "В данной версии программы справка отсутствует";
        public static string msgErrorCreateActionList = "Не могу создать список акций";
        public static string msgErrorCreateReport = "Не могу создать отчет";
        public static string msgErrorSaveOptions = "Не могу сохранить опции";
        /// <summary>
        /// These two texts are shown by ReportOptions when writing or reading the layout XML fails.
        /// </summary>
        public static string msgErrorSaveLayoutReport = "Не могу сохранить внешний вид отчета";
        public static string msgErrorLoadLayoutReport = "Не могу загрузить внешний вид отчета";
        public static string msgErrorActionIsNull = "Акция должна быть задана";
        public static string msgErrorPrepare = "Не могу сформировать предварительный набор данных";
        public static string msgErrorConnect = "Не могу подключиться к базе данных";
        public static string msgErrorOpenConnection = "Не могу открыть соединение";
        public static string msgErrorCloseConnection = "Не могу закрыть соединение";
        
    }
}
