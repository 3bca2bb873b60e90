namespace SyraRix.Reports.AverageSKU
{
    /// <summary>
    /// Staff level: M1 (merchandiser) up to M5 (head); Unknown until the database has told it.
    /// </summary>
    internal enum UserLevel
    {
        Unknown = 0,
        M1 = 1,
        M2 = 2,
        M3 = 3,
        M4 = 4,
        M5 = 5
    }
}
