namespace SyraRix.Reports.RouteManagement.Model.Outlet
{
    /// <summary>
    /// Figures of one outlet as a ready-made text.
    /// </summary>
    public interface IOutletFullModel
    {
        long Id { get; }

        string FullInfo { get; }
    }

    /// <summary>
    /// An outlet at its place in a route.
    /// </summary>
    public interface IOutletInRoute
    {
        int OlNumber { get; set; }

        OutletModel Outlet { get; set; }

        string OutletInfo { get; }
    }
}
