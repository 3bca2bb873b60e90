namespace CyvaLia.RPTCAnalysis.Data
{
    /// <summary>
    /// A tab of the report that the main control shows under its name.
    /// </summary>
    public interface IReportTab
    {
        string TabName { get; }
    }
}
