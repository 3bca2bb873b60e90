/*
 * Contract the route management view works through. The view reads the current customer,
 * supervisor, merchandiser and route, plus the lists for its combos. It calls the Change methods
 * when a combo changes, and it calls the edit and routing methods before redrawing from the same
 * properties.
 */
using System.Collections.Generic;
using SyraRix.Reports.RouteManagement.Model.Merch;
using SyraRix.Reports.RouteManagement.Model.Outlet;
using SyraRix.Reports.RouteManagement.Model.Route;
using SyraRix.Reports.RouteManagement.Model.Supervisor;
using SyraRix.Reports.RouteManagement.WcfRouterService;

namespace SyraRix.Reports.RouteManagement.Controller
{
    /// <summary>
    /// What the route management screen asks of its controller.
    /// </summary>
    public interface IRouteManagementController
    {
        M1Model CurrentM1 { get; }
        M2Model CurrentM2 { get; }
        RouteWithOutletsModel CurrentRoute { get; }
        RouteWithOutletsModel OtherRoute { get; }
        CustomerSimpleModel CurrentCustomer { get; set; }
        SupervisorModel CurrentSupervisor { get; set; }
        MerchModel CurrentMerch { get; set; }
        /// <summary>
        /// The view reads only the values, gathering the M1 lists of every cached M2 when the map
        /// shows the whole customer.
        /// </summary>
        Dictionary<int, M2Model> M2Cache { get; }
        /// <summary>
        /// When true, the view disables the buttons it registered as route actions.
        /// </summary>
        bool CustomerHasNoRoutes { get; }

        List<CustomerSimpleModel> GetCustomerList();
        List<SupervisorModel> GetSupervisorList();
        List<MerchModel> GetMerchList();
        List<RouteWithOutletsModel> GetRoutesForView();

        void LoadData(bool reload = false);
        void SaveData();
        void LoadRouteSet();
        void ChangeCurrentCustomer(int custId);
        void ChangeCurrentSupervisor(int svId);
        void ChangeCurrentMerch(int merchId);
        void ChangeCurrentRoute(long routeId);
        /// <summary>
        /// The view calls this when the map switches to the customer-wide display, before UpdateMap
        /// reads M2Cache.
        /// </summary>
        void CompleteM2Cashe();

        bool AddOutletToRoute(OutletModel outlet);
        bool InsertOutletToRoute(int index, OutletModel outlet);
        void CopyRoute(bool overwrite, long destRouteId);
        bool RemoveOutletFromRoute(OutletInRoute outletInRoute);
        void ClearRoute(RouteWithOutletsModel route = null);
        void GetFullInfo(OutletModel outlet);
        RouteResult GetSourceRoute(bool silentMode);
        RouteResult GetRouteResultsFromService(RouteWithOutletsModel route, bool optimize, bool silentMode);
    }
}
