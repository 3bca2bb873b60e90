/*
 * Sends a route's outlet coordinates to a WCF routing service and records the outcome in static
 * error state. BuildRouteParams first turns a route into a RouteParams point array plus two outlet
 * lists, and BuildRoute then sends those params. When the client has no endpoint address,
 * BuildRoute picks the RU or UA address read from app settings. The static constructor fills
 * ClientContext from the SQL connection string and the local machine before first use, and
 * BuildRoute adds the route id. LastErrorCode and LastErrorMsg reflect only the most recent
 * BuildRoute call.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using System.Data.SqlClient;
using Ixvonex.Reports.DataAccess;
using SyraRix.Core.Common.Logging;
using SyraRix.Reports.RouteManagement.Model;
using SyraRix.Reports.RouteManagement.Model.Outlet;
using SyraRix.Reports.RouteManagement.Model.Route;
using SyraRix.Reports.RouteManagement.MsgHeader;
using SyraRix.Reports.RouteManagement.WcfRouterService;

namespace SyraRix.Reports.RouteManagement.Controller
{
    public static class RoutingProviderHelper
    {
        public static int LastErrorCode
        {
            get { return _lastErrorCode; }
        }

        public static string LastErrorMsg
        {
            get { return _lastMsg; }
        }

        #region Public Methods

        public static string GetLastErrorMsg()
        {
            return _lastMsg;
        }

        /// <summary>
        /// Runs once before first use: endpoint addresses come from the RUServiceRMT and
        /// UAServiceRMT app settings, and ClientContext gets the server and SQL login from
        /// HostConfiguration.DBSqlConnection plus the local machine and user names.
        /// </summary>
        static RoutingProviderHelper()
        {
            _lastMsg = string.Empty;
            _lastErrorCode = 0;

            if (serviceAddress_Ru == null)
            {
                serviceAddress_Ru = new EndpointAddress(ConfigurationManager.AppSettings["RUServiceRMT"]);
            }
            if (serviceAddress_Ua == null)
            {
                serviceAddress_Ua = new EndpointAddress(ConfigurationManager.AppSettings["UAServiceRMT"]);
            }

            var sqlBuilder = new SqlConnectionStringBuilder(HostConfiguration.DBSqlConnection);
            ClientContext.HostName = sqlBuilder.DataSource;
            ClientContext.PCName = Environment.MachineName;
            ClientContext.PCUserLogin = Environment.UserName;
            ClientContext.SQLUserLogin = sqlBuilder.UserID;
        }

        public static RouteResult BuildRoute(RouteParams param, long routeId)
        {
            // Error state is cleared up front, so after a null result the code stays 0 and the
            // message stays empty.
            _lastMsg = string.Empty;
            _lastErrorCode = 0;
            RouteResult result = null;

            // Stored before the client is created, so ClientContext carries this route id for the
            // whole request.
            ClientContext.RouteId = routeId;
            try
            {
                var client = new RouterServiceClient();
                client.ChannelFactory.Endpoint.Behaviors.Add(new CustomBehavior());

                // An endpoint address that is already configured takes precedence; param.IsRu only
                // picks the fallback.
                if (client.Endpoint.Address == null)
                {
                    client.Endpoint.Address = param.IsRu ? serviceAddress_Ru : serviceAddress_Ua;
                }

                try
                {
                    result = client.BuildRoute(param);
                }
                finally
                {
                    // Closed even when the call throws (aborted if faulted), so a failed request
                    // does not leave the channel open.
                    if (client.State == CommunicationState.Faulted)
                    {
                        client.Abort();
                    }
                    else
                    {
                        client.Close();
                    }
                }

                if (result == null)
                {
                    return null;
                }

                _lastErrorCode = result.ErrorCode;
                _lastMsg = string.Empty;

                // A negative code is reported through LastErrorMsg and the trace log, but the
                // result is still returned, not thrown, so callers must check ErrorCode or
                // LastErrorCode.
                if (result.ErrorCode < 0)
                {
                    _lastMsg = string.Format("Оптимизация завершена с ошибкой.\nКод: {0}\n{1}.", result.ErrorCode, result.ErrorMessage);
                    AllerelLogger.DoReportTraceLog(CyvaLia.AllerelUI._rpRMT, "BuildRoute()", "RoutingProviderHelper", LayerType.UI, null, _lastMsg);
                }
            }
            catch (Exception ex)
            {
                // Catches failures from client setup, the call and the Close or Abort in the
                // finally block alike; sets code -1 and rethrows.
                AllerelLogger.DoReportTraceLog(CyvaLia.AllerelUI._rpRMT, "BuildRoute()", "RoutingProviderHelper", LayerType.UI, null, ex.Message);
                _lastMsg = ex.Message;
                _lastErrorCode = -1;
                throw;
            }

            return result;
        }

        /// <summary>
        /// Puts the start marker first (and sets IsRound) when there is one. Outlets with IsMarker
        /// false go only to withoutCoordList; the others go, in route order, into both points and
        /// sourceOutlets. So points[k + offset] matches sourceOutlets[k], where offset is 1 with a
        /// start marker and 0 without. Example: a start marker and three outlets, the second
        /// without a marker, give 3 points, 2 source outlets and 1 outlet without coordinates.
        /// </summary>
        public static void BuildRouteParams(RouteWithOutletsModel route, out RouteParams routeParams, out List<OutletInRoute> sourceOutlets, out List<OutletInRoute> withoutCoordList)
        {
            routeParams = new RouteParams();
            routeParams.IsRound = false;

            int pointsLen = route.Outlets.Count;
            if (route.IsStartMarker)
            {
                // pointsLen is only a capacity hint; outlets without coordinates are skipped
                // later, so the final array can be shorter.
                pointsLen++;
                routeParams.IsRound = true;
            }

            var points = new List<GeoPoint>(pointsLen);
            if (route.IsStartMarker)
            {
                var p0 = new GeoPoint();
                p0.Lat = route.StartMarker.Position.Lat;
                p0.Lon = route.StartMarker.Position.Lng;
                points.Add(p0);
            }

            sourceOutlets = new List<OutletInRoute>(route.Outlets.Count);
            withoutCoordList = new List<OutletInRoute>();

            for (int i = 0; i < route.Outlets.Count; i++)
            {
                OutletInRoute o = route.Outlets[i];
                if (!o.Outlet.IsMarker)
                {
                    withoutCoordList.Add(o);
                    continue;
                }

                var point = new GeoPoint();
                // Assumes Lat and Lon hold values whenever IsMarker is set; otherwise reading
                // Value throws.
                point.Lat = (double)o.Outlet.Lat.Value;
                point.Lon = (double)o.Outlet.Lon.Value;

                points.Add(point);
                sourceOutlets.Add(o);
            }

            routeParams.Points = points.ToArray();
        }

        #endregion

        #region Private Members

        private static string _lastMsg;
        private static int _lastErrorCode;

        private static EndpointAddress serviceAddress_Ru = null;
        private static EndpointAddress serviceAddress_Ua = null;

        #endregion
    }
}
