namespace SyraRix.Reports.MarketProgramms
{
    /// <summary>
    /// Edit state of a row; Deleted rows stay in the list until the state is acted on.
    /// </summary>
    public enum RowStatus
    {
        New,
        Unchanged,
        Updated,
        Deleted
    }

    public enum SplitPOCByType
    {
        ByRegion,
        ByDistrict,
        ByM3,
        ByM2,
        ByPOC
    }

    /// <summary>
    /// Starts at 1; a zero value is no defined calculation type.
    /// </summary>
    public enum FactCalcType
    {
        FactSales = 1,
        FactRemainder = 2
    }

    /// <summary>
    /// Values are fixed numbers, with gaps at 1 and 2, so existing stored or compared levels keep
    /// their meaning.
    /// </summary>
    public enum LevelType : int
    {
        /// <summary>
        /// Not defined etalon.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// M3 (ТТ)
        /// </summary>
        M3 = 3,
        /// <summary>
        /// Регион
        /// </summary>
        Region = 4,

        /// <summary>
        /// Страна
        /// </summary>
        Country = 5      

    }
}
