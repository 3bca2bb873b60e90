using System.Data;

namespace CyvaLia.RPTCAnalysis.UserControls.Contracts.Delegates
{
    /// <summary>
    /// Tells subscribers that a tab has a new table.
    /// </summary>
    public delegate void DataSourceChanged(DataTable source);
}
