namespace SyraRix.Reports.RouteManagement.Controller
{
    /// <summary>
    /// Which outlets the map shows: the customer's (ТС), the supervisor's (М2), the
    /// merchandiser's (М1) or the current route's.
    /// </summary>
    public enum ShowTTEnum
    {
        Unknown,
        Cust,
        M2,
        M1,
        Route
    }
}
