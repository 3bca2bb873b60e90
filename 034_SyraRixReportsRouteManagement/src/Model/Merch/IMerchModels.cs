namespace SyraRix.Reports.RouteManagement.Model.Merch
{
    using System.Collections.Generic;

    using SyraRix.Core.Common.Model;
    using SyraRix.Reports.RouteManagement.Model.Route;

    /// <summary>
    /// Merchandiser: id, name, supervisor and home coordinates.
    /// </summary>
    public interface IMerchModel : IBaseModel
    {
        int GetId();

        string GetName();

        int GetSupervisorId();

        double? GetLatitude();

        double? GetLongitude();
    }

    /// <summary>
    /// Merchandiser with the routes an outlet lies on.
    /// </summary>
    public interface IMerchRoutesModel : IMerchModel
    {
        List<RouteModel> Routes { get; }
    }

    /// <summary>
    /// Merchandiser with his routes and their outlets.
    /// </summary>
    public interface IM1Model : IMerchModel
    {
        List<RouteWithOutletsModel> Routes { get; }
    }
}
