using System;

namespace CyvaLia
{
    /// <summary>
    /// Id вкладок M2, которые отчет настраивает отдельно
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Вкладка "Персонал M2" (объединенные строки по RowNum)
        /// </summary>
        internal static readonly Guid M2Personal = new Guid("28A10001-6F2B-4C51-9D0E-2A8D00000001");

        /// <summary>
        /// Вкладка "Худшие ТТ" (коды ТТ, выделяемые в анализе M1)
        /// </summary>
        internal static readonly Guid M2WorstTT = new Guid("28A10002-6F2B-4C51-9D0E-2A8D00000002");

        /// <summary>
        /// Вкладка "Рейтинг M1" (диаграмма)
        /// </summary>
        internal static readonly Guid M2Raiting = new Guid("28A10003-6F2B-4C51-9D0E-2A8D00000003");
    }
}
