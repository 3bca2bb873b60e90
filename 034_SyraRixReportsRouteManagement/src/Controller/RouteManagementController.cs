/*
 * Backs a route-planning screen. It loads customers, the current customer's supervisors and each
 * supervisor's merchandisers, with today's routes and outlets, from DataProvider into a model
 * tree: M2Model per supervisor, M1Model per merch, RouteWithOutletsModel per route, OutletInRoute
 * per stop. Id-keyed caches (_m2Cache, _m1Cache, _OLCache) let later loads reuse the same model
 * instances, and they are purged by ClearM2 or a customer change. LoadData must run first
 * (customers, then supervisors, then route view), and SetCurrentValues then resets the selection.
 * Edits keep an outlet either on a real route or on the RouteId 0 entry. Distances come from a
 * routing service, and SaveData writes all routes as two XML documents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyraRix.Reports.RouteManagement.Model.Merch;
using SyraRix.Reports.RouteManagement.Model.Supervisor;
using System.Windows.Forms;
using System.Data;
using SyraRix.Reports.RouteManagement.Model.Route;
using SyraRix.Reports.RouteManagement.Model.Outlet;
using SyraRix.Reports.RouteManagement.DataAccess;
using System.Globalization;
using SyraRix.Reports.RouteManagement.View;
using SyraRix.Core.Common.Logging;
using BLToolkit.Data.Sql;
using System.Data.Common;
using System.Xml;
using System.Data.SqlTypes;
using System.IO;
using SyraRix.Reports.RouteManagement.Properties;
using SyraRix.Core.Common.Model;
using CyvaLia;
using SyraRix.Reports.RouteManagement.WcfRouterService;
using GMap.NET.WindowsForms;
using SyraRix.Core.Common.Controller;
using SyraRix.Core.Common.DataConverter;

namespace SyraRix.Reports.RouteManagement.Controller
{
    public class RouteManagementController : BaseViewController, IRouteManagementController
    {
        /// <summary>
        /// The view this controller drives. It is also the source of ProcessEvents, RefreshData and
        /// the marker image list used when merch models are built.
        /// </summary>
        private View.IRMTView _view;

        /// <summary>
        /// Selection state. Load and change methods replace these fields, and SetCurrentValues
        /// rebuilds the dependent ones. _currentM2 is always the cached M2Model of
        /// _currentSupervisor, or null when there is no supervisor.
        /// </summary>
        private CustomerSimpleModel _currentCustomer;
        private SupervisorModel _currentSupervisor;
        private MerchModel _currentMerch;
        private M2Model _currentM2;
        private M1Model _currentM1;
        private RouteWithOutletsModel _currentRoute;
        /// <summary>
        /// Route with RouteId 0 of the current M1, which is the "Другие ТТ" entry. Outlets removed
        /// from every real route of the current merch are put back here.
        /// </summary>
        private RouteWithOutletsModel _otherRoute;

        /// <summary>
        /// Outlet models keyed by outlet id, shared between every route that shows the same outlet.
        /// A second row for the same id reuses the first model instead of building a new one. The
        /// capacity is only an initial size.
        /// </summary>
        private Dictionary<long, OutletModel> _OLCache = new Dictionary<long, OutletModel>(1000);
        /// <summary>
        /// M1 models keyed by merch id, and M2 models keyed by supervisor id. DataSetToM2Model,
        /// CreateEmptyRoutes and ChangeCurrentMerch look models up here before creating them.
        /// </summary>
        private Dictionary<int, M1Model> _m1Cache = new Dictionary<int, M1Model>(25);
        private Dictionary<int, M2Model> _m2Cache = new Dictionary<int, M2Model>(5);
        /// <summary>
        /// Supervisor lists keyed by customer id, filled by LoadSupervisors. LoadRouteView reads it
        /// when all supervisors of a customer have to be loaded at once.
        /// </summary>
        private Dictionary<int, List<SupervisorModel>> _custIdSupervisors = new Dictionary<int, List<SupervisorModel>>();

        private List<CustomerSimpleModel> _customersList = new List<CustomerSimpleModel>();
        private List<SupervisorModel> _supervisorsList = new List<SupervisorModel>();
        /// <summary>
        /// Scratch buffer for merchandisers. LoadMerchList overwrites it from the database during
        /// loading, and UpdateCurrentMerchList rebuilds it from the current M2 afterwards. Its
        /// contents therefore depend on which of the two ran last.
        /// </summary>
        private List<MerchModel> _merchList = new List<MerchModel>();
        /// <summary>
        /// Scratch buffer overwritten by each LoadRouteList call. Only CreateEmptyRoutes reads it,
        /// and only straight after that call.
        /// </summary>
        private List<RouteModel> _routeList = new List<RouteModel>();
        /// <summary>
        /// After SetCurrentValues or ChangeCurrentMerch this refers to the Routes list of CurrentM1
        /// itself, not a copy. Otherwise it holds a new empty list.
        /// </summary>
        private List<RouteWithOutletsModel> _routeWithOutletsList = new List<RouteWithOutletsModel>(4);
        /// <summary>
        /// Route sets of the current supervisor, refilled by LoadRouteSetList before each open/save
        /// dialog. The dialog's CurrentIndex indexes into this list.
        /// </summary>
        private List<RouteSet> _routeSetList = new List<RouteSet>();

        public RouteManagementController(View.IRMTView view)
            : base(view)
        {
            // The view is kept so that CreateView can return it instead of building a new control.
            _view = view;
        }

        /// <summary>
        /// Создать экземпляр UserControl
        /// </summary>
        protected override SyraRix.Core.Common.View.IView CreateView()
        {
            // The injected view wins. A new control is created only when none was supplied.
            return _view ?? new AllerelUIControl();
        }

        /// <summary>
        /// Валидация перед перед любым выполнением
        /// </summary>
        public override bool Validate()
        {
            // Always passes, so nothing is checked before running.
            return true;
        }

        /// <summary>
        /// Загрузить данные в контрол. Выполняется после . CreateView и (если есть) BindView;
        /// выполняется каждый раз при выборе пункта отчёта в main меню
        /// </summary>
        public override void LoadData(bool reload = false)
        {
            // Order matters here. LoadSupervisors needs the current customer picked by
            // LoadCustomers, and LoadRouteView needs the supervisor and _currentM2 picked by
            // LoadSupervisors.
            LoadCustomers();
            LoadSupervisors();
            
            // With false, a supervisor whose M2 is already loaded is not queried again.
            // LoadCustomers has just set LastShowTT to M2, so only the current supervisor is
            // loaded.
            LoadRouteView(false);
        }

        /// <summary>
        /// Сохранить результирующие маршруты в БД
        /// </summary>
        public override void SaveData()
        {
            // Refreshes the saved sets so the dialog can offer an existing set to overwrite.
            // Requires _currentM2 to be non-null, so there must be a current supervisor.
            LoadRouteSetList(_currentM2.Id);
            OpenSaveRouteSet orsSaveForm = new OpenSaveRouteSet();
            orsSaveForm.SetOptions(true, _currentM2.Id);
            orsSaveForm.RouteSetList = _routeSetList;
            DialogResult saveResult = orsSaveForm.ShowDialog();
            // A cancelled dialog returns before the cursor changes and before anything is written.
            if (saveResult == DialogResult.Cancel)
                return;

            Cursor.Current = Cursors.WaitCursor;
            TimeParameter timeParams = AllerelLogger.InitTimeParameter();
            try
            {
                string comment = orsSaveForm.Comment;
                bool isLoad = orsSaveForm.IsLoad;
                int routeSetId = orsSaveForm.RouteSetId;

                // Two XML fragments are built in memory. One has one row per saved route with its
                // distances, and the other has one row per outlet stop. Both are passed to
                // SaveRouteSet.
                MemoryStream msOutletInRoute = new MemoryStream(10 * 1024);
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                // The XML declaration header is left out so that each stream holds only the <rows>
                // element.
                xmlWriterSettings.OmitXmlDeclaration = true;

                XmlWriter xmlWriterOutletInRoute = XmlWriter.Create(msOutletInRoute, xmlWriterSettings);
                xmlWriterOutletInRoute.WriteStartElement("rows");

                MemoryStream msRouteOnMerc = new MemoryStream(10 * 1024);
                XmlWriter xmlWriterRouteOnMerc = XmlWriter.Create(msRouteOnMerc, xmlWriterSettings);
                xmlWriterRouteOnMerc.WriteStartElement("rows");

                int countRouteOutlets = 0;
                int countRouteMerch = 0;

                // Walks every merch of the current supervisor and every route of each merch.
                // Routes are written in M1List order, then in Routes order.
                for (int i = 0; i < _currentM2.M1List.Count; ++i)
                {
                    M1Model m1 = _currentM2.M1List[i];
                    for (int j = 0; j < m1.Routes.Count; ++j)
                    {
                        RouteWithOutletsModel route = m1.Routes[j];
                        // Only state 1 is saved, which covers routes whose GetRouteId() is
                        // positive. If GetRouteId() is not positive, RouteId 0 gives state 2 and
                        // anything else gives state 3, and neither is written.
                        int operationState = route.GetRouteId() > 0 ? 1
                            : route.RouteId == 0 ? 2 : 3;

                        if (operationState == 1)
                        {
                            // Distances are filled in first for real routes that have outlets and
                            // were not optimized in this session. A route optimized earlier
                            // already holds its distances from GetRouteResultsFromService.
                            if ((route.RouteId > 0) && (route.CountTt > 0) && !route.IsOptimized)
                                GetRouteDistances(route);

                            xmlWriterRouteOnMerc.WriteStartElement("row");
                            xmlWriterRouteOnMerc.WriteAttributeString("Route_ID",
                                route.GetRouteId().ToString(CultureInfo.InvariantCulture));
                            xmlWriterRouteOnMerc.WriteAttributeString("Distance", route.Distance.ToString(CultureInfo.InvariantCulture));
                            xmlWriterRouteOnMerc.WriteAttributeString("OptDistance", route.OptDistance.ToString(CultureInfo.InvariantCulture));
                            xmlWriterRouteOnMerc.WriteEndElement();

                            // The Ol_Number attribute is the zero-based list position. For outlets
                            // [A, B, C] that gives 0, 1, 2, although loading numbers outlets from
                            // 1.
                            for (int k = 0; k < route.Outlets.Count; ++k)
                            {
                                OutletInRoute outletInRoute = route.Outlets[k];
                                xmlWriterOutletInRoute.WriteStartElement("row");
                                xmlWriterOutletInRoute.WriteAttributeString("Route_ID",
                                    route.GetRouteId().ToString(CultureInfo.InvariantCulture));
                                xmlWriterOutletInRoute.WriteAttributeString("Merch_ID",
                                    m1.GetId().ToString(CultureInfo.InvariantCulture));
                                xmlWriterOutletInRoute.WriteAttributeString("Ol_Id",
                                    outletInRoute.Outlet.Id.ToString(CultureInfo.InvariantCulture));
                                xmlWriterOutletInRoute.WriteAttributeString("Ol_Number",
                                    k.ToString(CultureInfo.InvariantCulture));
                                xmlWriterOutletInRoute.WriteEndElement();
                                ++countRouteOutlets;
                            }
                            ++countRouteMerch;
                            // Lets the view process pending events between routes, because
                            // GetRouteDistances may call the routing service for each route.
                            _view.ProcessEvents();
                        }
                    }
                }
                // WriteFullEndElement writes an explicit closing tag, so a set with no rows still
                // yields "<rows></rows>".
                xmlWriterOutletInRoute.WriteFullEndElement();
                xmlWriterOutletInRoute.Flush();
                // Flushing and rewinding are both needed. Without them the stream position is at
                // the end, and SqlXml would be built from the stream as it stands at that point.
                msOutletInRoute.Position = 0;

                xmlWriterRouteOnMerc.WriteFullEndElement();
                xmlWriterRouteOnMerc.Flush();
                msRouteOnMerc.Position = 0;

                SqlXml xmlOutletInRoute = new SqlXml(msOutletInRoute);
                SqlXml xmlRouteOnMerc = new SqlXml(msRouteOnMerc);

                // Logs the set id, supervisor, load flag and the counted routes and stops before
                // the database call. The same line is logged again with the error text if the save
                // fails.
                AllerelLogger.DoReportTraceLog(AllerelUI._rpRMT, "SaveData()", string.Format("RouteSetId={0}; Sv_id={1}; IsLoud={2}; RoutesCount={3}; RoutOutlCount = {4}",
                    routeSetId,
                    _currentM2.Id,
                    isLoad,
                    countRouteMerch,
                    countRouteOutlets), LayerType.UI, timeParams, null);

                // Only database failures are caught here: they are logged and shown, and the
                // models stay modified. Exceptions from building the XML or from distance
                // calculation propagate, after the finally block restores the cursor.
                try
                {
                    DataProvider.SaveRouteSet(
                        routeSetId,
                        _currentM2.Id,
                        DateTime.Now,
                        comment,
                        _currentM2.CustId,
                        isLoad,
                        xmlOutletInRoute,
                        xmlRouteOnMerc);
                    // Saved: the routes count as unchanged until the next edit.
                    _currentM2.Apply();
                }
                catch (Exception ex)
                {
                    AllerelLogger.DoReportTraceLog(AllerelUI._rpRMT, "SaveData()", string.Format("RouteSetId={0}; Sv_id={1}; IsLoud={2}; RoutesCount={3}; RoutOutlCount = {4}",
                        routeSetId,
                        _currentM2.Id,
                        isLoad,
                        countRouteMerch,
                        countRouteOutlets), LayerType.UI, timeParams, ex.Message);
                    MessageBox.Show("Ошибка при сохранении маршрутов!\n" + ex.Message, Resources.StrMsgBoxTitleRouteManagement, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Загрузить сохраненные сеты маршрутов.
        /// </summary>
        public void LoadRouteSetList(int svId)
        {
            // Replaces the whole list with the sets stored for the given supervisor id.
            DataTable rsl = DataProvider.GetRouteSet(svId);

            _routeSetList.Clear();
            RouteSet r;
            foreach (DataRow dr in rsl.Rows)
            {
                r = new RouteSet((int)dr["RouteSet_ID"]);
                r.SetSupervisorId((int)dr["Supervisor_id"]);
                r.SetSupervisorName((string)dr["Supervisor_name"]);
                r.SetRouteSetDate((DateTime)dr["RouteSetDate"]);
                r.SetComment((string)dr["Comment"]);
                r.SetIsLoad((bool)dr["isLoad"]);
                // Apply is called after the setters so that each set loaded from the database
                // starts out as unchanged.
                r.Apply();
                _routeSetList.Add(r);
            }
        }

        /// <summary>
        /// Загрузить список customer
        /// </summary>
        private void LoadCustomers()
        {
            DataTable custList = DataProvider.GetCustomers();

            // The selected customer and the customer-to-supervisor map are reset along with the
            // list. Stale supervisors never survive a reload.
            _customersList.Clear();
            _currentCustomer = null;
            _custIdSupervisors.Clear();

            CustomerSimpleModel csm;
            foreach (DataRow dr in custList.Rows)
            {
                csm = new CustomerSimpleModel((int)dr["Cust_id"]);
                csm.SetName((string)dr["Cust_Name"]);
                _customersList.Add(csm);
            }
            // The first customer becomes current, and the display mode is reset to M2. With that
            // mode, LoadRouteView loads only one supervisor. An empty table leaves
            // _currentCustomer null.
            if (_customersList.Count > 0)
            {
                _currentCustomer = _customersList[0];
                FiltersHelper.LastShowTT = ShowTTEnum.M2;
            }
        }

        /// <summary>
        /// Загрузить список супервайзеров
        /// </summary>
        private void LoadSupervisors()
        {
            // Also empties the M2 cache, so every supervisor of the customer gets a fresh M2Model.
            // With no current customer the method stops with an empty list and a null supervisor,
            // which means CustomerHasNoRoutes is true.
            _m2Cache.Clear();
            _supervisorsList.Clear();
            _currentSupervisor = null;
            if (_currentCustomer == null)
                return;

            DataTable supList = DataProvider.GetSupervisors(_currentCustomer.Id);

            // An empty supervisor table only triggers an information box. Loading continues, and
            // the empty list leaves _currentSupervisor null.
            CheckCustomerHasNoRoutes(supList);

            SupervisorModel sm;
            foreach (DataRow dr in supList.Rows)
            {
                sm = CreateSupervisorModel(dr);
                _supervisorsList.Add(sm);
            }

            if (_supervisorsList.Count > 0)
            {
                //если customer all то нужно убрать дубликаты супервайзеров
                if (_currentCustomer.Id == -1)
                    _supervisorsList = _supervisorsList.Distinct().ToList();

                _currentSupervisor = _supervisorsList[0];
                // The first supervisor becomes current, and its M2 is created or taken from the
                // cache. This happens before LoadRouteView runs, which relies on _currentM2 being
                // set.
                CreateOrGetFromCacheM2(_currentSupervisor, out _currentM2);
                // The list is stored under the customer id so that LoadRouteView can load all of
                // the customer's supervisors in Cust display mode.
                _custIdSupervisors[_currentCustomer.Id] = _supervisorsList;
            }
        }

        /// <summary>
        /// Проверить есть ли у customer маршруты.
        /// </summary>
        private void CheckCustomerHasNoRoutes(DataTable supervisorsDataTable)
        {
            if (supervisorsDataTable.Rows.Count == 0)
            {
                MessageBox.Show(Resources.CustomerWithoutRoutes, Resources.StrMsgBoxTitleRouteManagement, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Загрузить список мерчендайзеров и текущий путевой лист
        /// </summary>
        /// <param name="loading">true - при сохранение загружаются все данные из БД, без использования кэша</param>
        private void LoadRouteView(bool loading)
        {
            try
            {
                if (_currentSupervisor == null)
                {
                    // No routes: the previous supervisor's models are no longer shown.
                    _currentM2 = null;
                    SetCurrentValues();
                    return;
                }

                if (loading)
                {
                    // ClearM2 sets IsLoaded to false and drops the cached M1s and outlets. Without
                    // that, FillM2Model would return early on the cached, loaded M2.
                    ClearM2(_currentM2);
                }
                else if (_currentM2.IsLoaded)
                {
                    SetCurrentValues();
                    return;
                }

                List<SupervisorModel> supervisorList;
                // A forced reload always rebuilds only the current supervisor. In Cust display
                // mode every supervisor stored for the customer is loaded, so their M2 models all
                // land in _m2Cache.
                if (loading || FiltersHelper.LastShowTT != ShowTTEnum.Cust)
                    supervisorList = new List<SupervisorModel>() { _currentSupervisor };
                else
                    supervisorList = _custIdSupervisors[_currentCustomer.Id];

                foreach (SupervisorModel sm in supervisorList)
                {
                    FillM2Model(sm);
                }

                // FillM2Model updates cached instances, and _currentM2 is the cached M2 of the
                // current supervisor. That is why the flag is read here rather than from a return
                // value.
                if (_currentM2.IsLoaded)
                {
                    SetCurrentValues();
                }
            }
            catch (Exception ex)
            {
                AllerelLogger.DoReportTraceLog(AllerelUI._rpRMT, "LoadRouteView()", "RouteManagementController", LayerType.UI, null, ex.Message);
                MessageBox.Show("Ошибка при загрузке текущих маршрутов!\n" + ex.Message, Resources.StrMsgBoxTitleRouteManagement, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Заполнение M2Model
        /// </summary>
        private void FillM2Model(SupervisorModel sm)
        {
            // Both tables are fetched before any model is built. Type 1 rows are routes with
            // outlets; type 2 rows are treated the same but without stored distances and with
            // OwnerMerch set on each outlet.
            M2Model m2 = null;
            int typeOfRoute = 1; //1-сегодняшние маршруты, 2-пустые маршруты
            DataTable dt = DataProvider.GetRouteView(typeOfRoute, DateTime.Today, sm.CustId, sm.Id, 2);

            typeOfRoute = 2;
            DataTable dtEmptyRoute = DataProvider.GetRouteView(typeOfRoute, DateTime.Today, sm.CustId, sm.Id, 2);
            typeOfRoute = 1;
            // Each DataSetToM2Model call hands back the cached M2 of this supervisor through m2.
            // Both calls fill the same instance.
            DataSetToM2Model(sm, dt, typeOfRoute, out m2);

            typeOfRoute = 2;
            DataSetToM2Model(sm, dtEmptyRoute, typeOfRoute, out m2);

            // Runs last, so that prototype routes and the RouteId 0 entry are added only where the
            // data did not already create them.
            CreateEmptyRoutes(sm, out m2);
            // Apply marks the freshly loaded tree as unchanged, so IsModified later reflects only
            // user edits. IsLoaded makes later loaders and LoadRouteView skip this M2.
            m2.Apply();
            m2.IsLoaded = true;
        }

        /// <summary>
        /// Загрузка маршрутов из сохраненного сэта, маршруты сохраняться в кэшах и m2
        /// </summary>
        private void LoadRouteSetDetail(M2Model m2, int routeSetId)
        {
            try
            {
                // Empties m2 and sets IsLoaded to false so that the loaders below do not return
                // early. The m2 argument is then reassigned through out to the cached M2 of
                // _currentSupervisor, which LoadRouteSet passes in as the same instance.
                ClearM2(m2);

                short typeOfRoute = 1; //1-маршруты из сэта, 2-пустые маршруты
                DataTable dt = DataProvider.GetRouteSetDetail(routeSetId, typeOfRoute);
                DataSetToM2Model(_currentSupervisor, dt, typeOfRoute, out m2);

                typeOfRoute = 2;
                dt = DataProvider.GetRouteSetDetail(routeSetId, typeOfRoute);
                DataSetToM2Model(_currentSupervisor, dt, typeOfRoute, out m2);

                CreateEmptyRoutes(_currentSupervisor, out m2);
                // Sorts merchs using M1Model's own ordering, which the today-view path in
                // FillM2Model does not do.
                m2.M1List.Sort();

                m2.Apply();
                m2.IsLoaded = true;
                // Checks _currentM2, not the local m2. The two refer to the same cached M2 when
                // called from LoadRouteSet.
                if (_currentM2.IsLoaded)
                {
                    SetCurrentValues();
                }

            }
            catch (Exception ex)
            {
                AllerelLogger.DoReportTraceLog(AllerelUI._rpRMT, "LoadRouteSetDetail()", "RouteManagementController", LayerType.UI, null, ex.Message);
                MessageBox.Show("Ошибка при загрузке сохранённых маршрутов!\n" + ex.Message, Resources.StrMsgBoxTitleRouteManagement, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Очищение m1- и ol-кэшей и svId-модели 
        /// </summary>
        /// <param name="m2"></param>
        private void ClearM2(M2Model m2)
        {
            // Sets IsLoaded to false first so that the next load rebuilds this M2 instead of
            // returning early.
            m2.IsLoaded = false;

            for (int i = 0; i < m2.M1List.Count; i++)
            {
                M1Model m1 = m2.M1List[i];
                // Each merch of the M2 is dropped from the M1 cache and its outlets from the
                // outlet cache, so a reload builds fresh models. An outlet shared with another
                // loaded M2 is dropped from the cache too.
                if (_m1Cache.ContainsKey(m1.Id))
                {
                    _m1Cache.Remove(m1.Id);
                }
                ClearOLCache(m1);
            }
            m2.M1List.Clear();
        }

        /// <summary>
        /// Removes every outlet of every route of the merch from _OLCache, including the RouteId 0
        /// entry. Ids not in the cache are skipped.
        /// </summary>
        private void ClearOLCache(M1Model m1)
        {
            for (int i = 0; i < m1.Routes.Count; ++i)
            {
                RouteWithOutletsModel r = m1.Routes[i];
                for (int j = 0; j < r.Outlets.Count; ++j)
                {
                    OutletInRoute oir = r.Outlets[j];
                    if (_OLCache.ContainsKey(oir.Id))
                    {
                        _OLCache.Remove(oir.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Формирует прототипы маршрутов для всех мерчей супервизора
        /// </summary>
        private void CreateEmptyRoutes(SupervisorModel supervisor, out M2Model m2)
        {
            // The M2 is taken from the cache, and an M2 already marked loaded is left untouched. A
            // null supervisor gives a null m2, and the following IsLoaded check needs a non-null
            // supervisor.
            CreateOrGetFromCacheM2(supervisor, out m2);
            if (m2.IsLoaded)
            {
                return;
            }

            // Reloads _merchList for this supervisor. Every merch, including those with no rows in
            // the route tables, gets an M1 below.
            LoadMerchList(supervisor);
            M1Model m1;
            
            foreach (MerchModel m in _merchList)
            {
                // Reuses the M1 built by DataSetToM2Model when one exists. Otherwise it builds one
                // from the merch row without a marker, unlike CreateM1.
                if (_m1Cache.ContainsKey(m.Id))
                {
                    m1 = _m1Cache[m.Id];
                }
                else
                {
                    // не нашли в кэше
                    m1 = new M1Model(m.Id);
                    m1.SetName(m.Name);
                    m1.SetSupervisorId(m.SupervisorId);
                    m1.SetLatitude(m.Lat);
                    m1.SetLongitude(m.Lon);
                    m1.SetParentModel(m2);
                    _m1Cache.Add(m.Id, m1);
                }
                // Contains prevents adding an M1 twice when DataSetToM2Model already attached it.
                if (!m2.M1List.Contains(m1))
                    m2.AddM1(m1);

                // Entity type 1 asks for the merch's own route list (the loader's comment gives 1
                // as merch). Each route not yet present becomes an empty prototype, so routes with
                // no outlets today still appear.
                LoadRouteList(1, m1.Id);
                foreach (RouteModel r in _routeList)
                {
                    if (!m1.RouteExists(r.RouteId))
                    {
                        RouteWithOutletsModel r1 = new RouteWithOutletsModel(r.RouteId);
                        r1.SetMerchId(m1.Id);
                        r1.SetRouteName(r.RouteName);
                        r1.SetParentModel(m1);
                        r1.Apply();
                        m1.AddRoute(r1);
                    }
                }

                // Looks for the RouteId 0 entry and adds it if missing. After this loop every
                // merch of the supervisor has one, which ChangeOtherRoute and the add and remove
                // methods depend on.
                RouteWithOutletsModel other = null;
                foreach (RouteWithOutletsModel r in m1.Routes)
                {
                    if (r.RouteId == 0)
                    {
                        other = r;
                        break;
                    }
                }

                if (other == null)
                {
                    other = new RouteWithOutletsModel(0);
                    other.SetMerchId(m.Id);
                    other.SetRouteName("Другие ТТ");
                    other.SetParentModel(m1);
                    other.Apply();
                    m1.AddRoute(other);
                }
                // Routes are sorted by RouteWithOutletsModel's own ordering, and Apply marks the
                // merch unchanged.
                m1.Routes.Sort();
                m1.Apply();
            }
        }

        #region DataSetToModels

        /// <summary>
        /// Сформировать M2Model из DataTable
        /// </summary>
        /// <param name="supervisor">Supervisor</param>
        /// <param name="dataTable">DataTable</param>
        /// <param name="typeOfRoute">1-маршруты, 2-пустые маршруты</param>
        /// <param name="m2">M2Model</param>
        private void DataSetToM2Model(SupervisorModel supervisor, DataTable dataTable, int typeOfRoute, out M2Model m2)
        {
            RouteWithOutletsModel route = null;
            RouteModel routeModel = null;
            MerchModel merchModel = null;
            M1Model m1 = null;

            CreateOrGetFromCacheM2(supervisor, out m2);
            // An M2 already marked loaded is returned untouched, so the table is ignored.
            if (m2.IsLoaded)
            {
                return;
            }

            LoadMerchList(supervisor);

            // -100 acts as a "no route yet" marker. It is reset whenever the merch changes, so
            // that a route id repeated under another merch still starts a new route model.
            long lastRouteId = -100;
            int lastMerchId = -1;
            int olNumber = 1;
            foreach (DataRow dr in dataTable.Rows)
            {
                long outletId = (long)dr["OL_id"];
                long routeId = Convert.ToInt64(dr["Route_id"]);
                int merchId = (int)dr["Merch_id"];

                // When the merch changes, the row's merch must be among the supervisor's
                // merchandisers loaded just above. Rows of an unknown merch are skipped one by
                // one, because lastMerchId is not updated for them.
                if (lastMerchId != merchId)
                {
                    lastRouteId = -100;
                    merchModel = GetMerchById(merchId);
                    if (merchModel == null)
                        continue;

                    if (_m1Cache.ContainsKey(merchId))
                        m1 = _m1Cache[merchId];
                    else
                    {
                        CreateM1(dr, merchModel, out m1);
                        m1.SetParentModel(m2);
                        _m1Cache.Add(merchId, m1);
                    }
                    lastMerchId = merchId;
                    if (!m2.M1List.Contains(m1))
                        m2.AddM1(m1);
                }

                // Trace: rows (merch 5, route 10, A), (5, 10, B), (5, 11, C) give route 10 with A
                // numbered 1 and B numbered 2, then route 11 with C numbered 1.
                if (routeId != lastRouteId)
                {
                    olNumber = 1;
                    route = new RouteWithOutletsModel(routeId);
                    route.SetRouteName((string)dr["RouteName"]);
                    route.SetMerchId((int)dr["Merch_id"]);
                    // Stored distances are kept only for type 1 rows. Type 2 routes get DBNull, so
                    // GetRouteDistances will compute them through the service.
                    route.SetPreDistance(typeOfRoute == 1 ? dr["Distance"] : System.DBNull.Value);
                    route.SetPreOptDistance(typeOfRoute == 1 ? dr["OptDistance"] : System.DBNull.Value);
                    route.SetParentModel(m1);
                    route.StartMarker = m1.Marker;
                    route.Apply();
                    m1.AddRoute(route);
                    lastRouteId = routeId;

                    // A plain RouteModel copy of this route, used to register the outlet's
                    // membership below.
                    routeModel = new RouteModel(routeId);
                    routeModel.Assign(route);
                }

                OutletModel outlet;
                // Outlets are shared through the cache. An outlet appearing on several routes or
                // merchs is one OutletModel referenced by several OutletInRoute wrappers.
                if (_OLCache.ContainsKey(outletId))
                {
                    outlet = _OLCache[outletId];
                }
                else
                {
                    outlet = CreateOutlet(dr);
                    _OLCache.Add(outletId, outlet);
                }

                // Type 1 rows register the merch and route on the outlet and refresh its visit
                // data. Type 2 rows only record the owning merch.
                if (typeOfRoute == 1)
                {
                    outlet.AddMerchRoute(merchModel, routeModel);
                    outlet.UpdateRecVisits();
                }

                if (typeOfRoute == 2)
                {
                    outlet.OwnerMerch = merchModel;
                }

                OutletInRoute outletInRoute = new OutletInRoute(outlet);

                // Numbering starts at 1 and increases within the current route.
                outletInRoute.SetOlNumber(olNumber++);
                outletInRoute.Apply();
                outletInRoute.SetParentModel(route);
                route.AddOutlet(outletInRoute);
            }
        }

        /// <summary>
        /// Проинициализировать модели после загрузки
        /// </summary>
        private void SetCurrentValues()
        {
            // With no supervisor, all merch and route selection is cleared. Otherwise the first
            // merch of the current M2 becomes current.
            if (CustomerHasNoRoutes)
            {
                CurrentM1 = null;
                _merchList.Clear();
                _currentMerch = null;
                OtherRoute = null;
            }
            else
            {
                CurrentM1 = _currentM2.M1List.Count == 0 ? null : _currentM2.M1List[0];
                // Rebuilds _merchList from the M1 list, so merch order and M1 order match. This
                // replaces whatever LoadMerchList left there during loading.
                UpdateCurrentMerchList();
                _currentMerch = _merchList.Count == 0 ? null : _merchList[0];
            }

            CurrentRoute = null;
            if (CurrentM1 != null)
                _routeWithOutletsList = CurrentM1.Routes;
            else
                _routeWithOutletsList = new List<RouteWithOutletsModel>(4);
            
            // The first route becomes current, the RouteId 0 entry is looked up, and the view is
            // refreshed. When there are no routes, CurrentRoute stays null and RefreshData is not
            // called.
            if (_routeWithOutletsList.Count > 0)
            {
                CurrentRoute = _routeWithOutletsList[0];
                ChangeOtherRoute();
                _view.RefreshData();
            }
        }

        /// <summary>
        /// Обновление списка мерчей
        /// </summary>
        private void UpdateCurrentMerchList()
        {
            // Builds a new MerchModel for each M1 of the current M2 via Assign. Requires
            // _currentM2 to be non-null.
            _merchList.Clear();
            for (int i = 0; i < _currentM2.M1List.Count; i++)
            {
                MerchModel m = new MerchModel();
                m.Assign(_currentM2.M1List[i]);
                _merchList.Add(m);
            }
        }

        /// <summary>
        /// Загрузка мерчей из БД.
        /// </summary>
        private void LoadMerchList(SupervisorModel supervisor)
        {
            // Replaces _merchList with the supervisor's merchandisers. A missing latitude or
            // longitude becomes null instead of failing the conversion.
            DataTable merchs = DataProvider.GetMerchandisers(supervisor.Id, supervisor.CustId);

            _merchList.Clear();
            MerchModel m;
            foreach (DataRow dr in merchs.Rows)
            {
                m = new MerchModel((int)dr["Merch_id"]);
                m.SetName((string)dr["MerchName"]);
                m.SetSupervisorId((int)dr["Supervisor_id"]);
                if (System.DBNull.Value == dr["Latitude"])
                {
                    m.SetLatitude(null);
                }
                else
                {
                    m.SetLatitude(Convert.ToDouble(dr["Latitude"]));
                }
                if (System.DBNull.Value == dr["Longitude"])
                {
                    m.SetLongitude(null);
                }
                else
                {
                    m.SetLongitude(Convert.ToDouble(dr["Longitude"]));
                }                
                _merchList.Add(m);
            }
        }

        /// <summary>
        /// Загрузить список маршрутов из БД
        /// </summary>
        /// <param name="entityType">1-мерч, 2-супервайзер</param>
        private void LoadRouteList(int entityType, int entityId)
        {
            // Replaces _routeList with the routes of the given entity. Merch_id goes through
            // Convert.ToInt32, so the column does not have to be stored as int.
            DataTable routes = DataProvider.GetRouteList(entityType, entityId);

            _routeList.Clear();
            RouteModel r;
            foreach (DataRow dr in routes.Rows)
            {
                r = new RouteModel((long)dr["Route_id"]);
                r.SetRouteName((string)dr["RouteName"]);
                r.SetMerchId(Convert.ToInt32(dr["Merch_id"]));
                _routeList.Add(r);
            }
        }

        #endregion DataSetToModels

        #region GettersForView
        /// <summary>
        /// Получить мерчендайзера по id.
        /// </summary>
        private MerchModel GetMerchById(int merchId)
        {
            // Linear search of _merchList, so the answer depends on which filler ran last. Returns
            // null when the id is absent.
            foreach (MerchModel m in _merchList)
            {
                if (merchId == m.Id)
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>
        /// Получить модель маршрута по его id.
        /// </summary>
        public RouteWithOutletsModel GetRouteById(long routeId)
        {
            // Searches only the routes of CurrentM1. Returns null when no merch is selected or no
            // route has that id.
            if (CurrentM1 == null)
                return null;

            foreach (RouteWithOutletsModel r in CurrentM1.Routes)
            {
                if (r.RouteId == routeId)
                {
                    return r;
                }
            }
            return null;
        }

        /// <summary>
        /// Создать модель магазина.
        /// </summary>
        private OutletModel CreateOutlet(DataRow dataRow)
        {
            // Builds the outlet model from one route-view row. Only the first row per outlet id
            // reaches here, because of the cache check in DataSetToM2Model.
            OutletModel outlet = new OutletModel((long)dataRow["OL_id"]);
            outlet.SetName((string)dataRow["OLName"]);
            outlet.SetTraidingName((string)dataRow["OLTradingName"]);
            outlet.SetAddress((string)dataRow["OLAddress"]);
            outlet.SetDeliveryAddress((string)dataRow["OLDeliveryAddress"]);

            if (System.DBNull.Value == dataRow["Latitude"])
            {
                outlet.SetLat(null);
            }
            else
            {
                outlet.SetLat(Convert.ToDouble(dataRow["Latitude"]));
            }
            if (System.DBNull.Value == dataRow["Longitude"])
            {
                outlet.SetLon(null);
            }
            else
            {
                outlet.SetLon(Convert.ToDouble(dataRow["Longitude"]));
            }

            // The display settings are copied before CreateMarker, so the marker is built with the
            // current FiltersHelper text options. Apply then marks the new outlet as unchanged.
            outlet.AllowHtmlText = FiltersHelper.AllowHtmlText;
            outlet.ColorForText = FiltersHelper.ValueColor;
            outlet.CreateMarker();
            outlet.Apply();
            return outlet;
        }

        /// <summary>
        /// Создать модель мерча.
        /// </summary>
        private void CreateM1(DataRow dataRow, MerchModel merch, out M1Model m1)
        {
            // The id, name and supervisor come from the data row. Coordinates come from the merch
            // model, and when merch is null they are not set.
            m1 = new M1Model((int)dataRow["Merch_id"]);
            m1.SetName((string)dataRow["MerchName"]);
            m1.SetSupervisorId((int)dataRow["Supervisor_id"]);

            if (merch != null)
            {
                m1.SetLatitude(merch.Lat);
                m1.SetLongitude(merch.Lon);
            }
            
            // The marker image is taken from the view's image list, so the view must have its
            // images loaded before routes are loaded.
            m1.CreateMarker(_view.Images.Images[8]);
            m1.Apply();
        }

        /// <summary>
        /// Отыскать/Создать модель M2Model из кэша
        /// </summary>
        private void CreateOrGetFromCacheM2(SupervisorModel supervisor, out M2Model m2)
        {
            // A null supervisor yields a null m2. Callers that go on to read IsLoaded must already
            // have a supervisor.
            if (supervisor == null)
            {
                m2 = null;
                return;
            }

            // One M2 per supervisor id. A new M2 is marked unchanged with Apply and cached before
            // it is returned.
            if (_m2Cache.ContainsKey(supervisor.Id))
                m2 = _m2Cache[supervisor.Id];
            else
            {
                m2 = new M2Model(supervisor.Id);
                m2.SetName(supervisor.Name);
                m2.SetCustId(supervisor.CustId);
                m2.Apply();
                _m2Cache.Add(m2.Id, m2);
            }
        }

        /// <summary>
        /// Создать модель супервайзера.
        /// </summary>
        private SupervisorModel CreateSupervisorModel(DataRow dataRow)
        {
            // country_id is cast directly to the Country enum. Its Russia value later sets IsRu on
            // routing requests.
            SupervisorModel supervisor = new SupervisorModel((int)dataRow["Supervisor_id"]);
            supervisor.SetName((string)dataRow["Supervisor_name"]);
            supervisor.SetCustId((int)dataRow["Cust_id"]);
            supervisor.SetCountry((Country)dataRow["country_id"]);

            return supervisor;
        }
        #endregion

        #region IRouteManagementController Members

        /// <summary>
        /// Setting CurrentM1 also records it in FiltersHelper.LastM1. Assigning _currentM1 directly
        /// would skip that mirror.
        /// </summary>
        public M1Model CurrentM1
        {
            get
            {
                return _currentM1;
            }
            private set
            {
                _currentM1 = value;
                FiltersHelper.LastM1 = _currentM1;
            }
        }
        public M2Model CurrentM2 { get { return _currentM2; } }
        public RouteWithOutletsModel CurrentRoute
        {
            get { return _currentRoute; }
            // Mirrors the current route into FiltersHelper.LastRoute. The field is only set
            // through this property.
            private set
            {
                _currentRoute = value;
                FiltersHelper.LastRoute = _currentRoute;
            }
        }

        public RouteWithOutletsModel OtherRoute
        {
            get { return _otherRoute; }
            private set { _otherRoute = value; }
        }

        /// <summary>
        /// These expose the live cache dictionaries themselves. Changes made through them alter the
        /// controller's caches.
        /// </summary>
        public Dictionary<int, M1Model> M1Cache { get { return _m1Cache; } }
        public Dictionary<int, M2Model> M2Cache { get { return _m2Cache; } }
        public Dictionary<long, OutletModel> OLCache { get { return _OLCache; } }

        #region Interface Controller
        public CustomerSimpleModel CurrentCustomer
        {
            get { return _currentCustomer; }
            // These setters only store the value, with no reload and no save prompt.
            // ChangeCurrentCustomer and ChangeCurrentSupervisor do the full switch.
            set { _currentCustomer = value; }
        }

        public SupervisorModel CurrentSupervisor
        {
            get { return GetCurrentSupervisor(); }
            set { _currentSupervisor = value; }
        }
        public MerchModel CurrentMerch
        {
            get { return GetCurrentMerch(); }
            set { _currentMerch = value; }
        }

        public Dictionary<int, List<SupervisorModel>> CustIdSupervisors
        {
            get { return _custIdSupervisors; }
        }

        public List<CustomerSimpleModel> GetCustomerList()
        {
            return _customersList;
        }

        public List<SupervisorModel> GetSupervisorList()
        {
            return _supervisorsList;
        }

        public List<MerchModel> GetMerchList()
        {
            return _merchList;
        }

        public SupervisorModel GetCurrentSupervisor()
        {
            return _currentSupervisor;
        }

        public MerchModel GetCurrentMerch()
        {
            return _currentMerch;
        }

        /// <summary>
        /// Отфильтровать недоступные для выбора маршруты
        /// </summary>
        public List<RouteWithOutletsModel> GetRoutesForView()
        {
            List<RouteWithOutletsModel> list = new List<RouteWithOutletsModel>();
            if (CurrentM1 == null)
                return list;

            // Routes whose GetRouteId() is negative are left out. When no merch is selected, an
            // empty list is returned.
            foreach (RouteWithOutletsModel r in CurrentM1.Routes)
            {
                if (r.GetRouteId() >= 0)
                    list.Add(r);
            }
            return list;
        }
        #endregion

        #region Change current state (M1, M2, Route)
        /// <summary>
        /// Изменить текущего мерчендайзера.
        /// </summary>
        public void ChangeCurrentMerch(int merchId)
        {
            // Selecting the already current merch does nothing. The CustomerHasNoRoutes test comes
            // first because _currentMerch is null when there is no supervisor.
            if (!CustomerHasNoRoutes && merchId == _currentMerch.Id)
                return;

            // Only merchs already in the M1 cache can be selected. An unknown id leaves the
            // selection unchanged.
            if (!_m1Cache.ContainsKey(merchId))
                return;

            CurrentM1 = _m1Cache[merchId];
            _routeWithOutletsList = CurrentM1.Routes;
            // The first route of the merch becomes current. The list is not empty, because
            // CreateEmptyRoutes gives each loaded merch at least its RouteId 0 entry.
            ChangeCurrentRoute(_routeWithOutletsList[0].RouteId);

            // _currentMerch is set after the route change. The add and remove methods use
            // _currentMerch to record membership.
            _currentMerch = GetMerchById(merchId);
            ChangeOtherRoute();
        }

        /// <summary>
        /// Выбирание в текущем м1 маршрута Без маршрута.
        /// </summary>
        private void ChangeOtherRoute()
        {
            // Reset first, so that without a merch or without a RouteId 0 entry OtherRoute stays
            // null.
            OtherRoute = null;
            if (CurrentM1 == null)
                return;

            foreach (RouteWithOutletsModel item in CurrentM1.Routes)
            {
                if (item.RouteId == 0)
                {
                    OtherRoute = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Изменить текущий маршрут.
        /// </summary>
        public void ChangeCurrentRoute(long routeId)
        {
            // Reset first, so an unknown route id leaves no route selected instead of keeping the
            // old one.
            CurrentRoute = null;
            if (CurrentM1 == null)
                return;

            for (int i = 0; i < CurrentM1.Routes.Count; i++)
            {
                if (CurrentM1.Routes[i].RouteId == routeId)
                {
                    CurrentRoute = CurrentM1.Routes[i];
                    return;
                }
            }
        }

        /// <summary>
        /// Изменить текущего супервайзера по его id.
        /// </summary>
        public void ChangeCurrentSupervisor(int svId)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The CustomerHasNoRoutes test comes first because _currentSupervisor is null when
                // there are no routes.
                if (!CustomerHasNoRoutes && svId == _currentSupervisor.Id)
                    return;

                // Unsaved edits to the current M2 are offered for saving. Cancelling aborts the
                // switch.
                if (!CheckModificationAndSave())
                    return;

                // If no supervisor in the list has svId, the current supervisor is kept.
                foreach (SupervisorModel item in _supervisorsList)
                {
                    if (item.Id == svId)
                    {
                        _currentSupervisor = item;
                        break;
                    }
                }

                CreateOrGetFromCacheM2(_currentSupervisor, out _currentM2);
                // An M2 not loaded yet is loaded now. A loaded one, or the no-supervisor case
                // where _currentM2 is null, only has its selection reset.
                if (!CustomerHasNoRoutes && !_currentM2.IsLoaded)
                {
                    LoadRouteView(false);
                }
                else
                {
                    SetCurrentValues();
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Изменить текущего customer по его id.
        /// </summary>
        /// <param name="custId"></param>
        public void ChangeCurrentCustomer(int custId)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Reads _currentCustomer.Id, so a current customer must exist.
                if (custId == _currentCustomer.Id)
                    return;

                if (!CheckModificationAndSave())
                    return;

                foreach (CustomerSimpleModel item in _customersList)
                {
                    if (item.Id == custId)
                    {
                        _currentCustomer = item;
                        break;
                    }
                }

                // All caches are emptied, because the cached M2, M1 and outlet models belong to
                // the previous customer. LoadSupervisors and LoadRouteView then rebuild from the
                // database.
                _OLCache.Clear();
                _m1Cache.Clear();
                _m2Cache.Clear();

                if (_custIdSupervisors.ContainsKey(custId))
                    _supervisorsList = _custIdSupervisors[custId];
                else
                    _supervisorsList = new List<SupervisorModel>();
                
                LoadSupervisors();
                LoadRouteView(false);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            } 
        }
        #endregion

        #region Change current state (Route)
        /// <summary>
        /// Проверить на модификацию и по согласию пользователя сохранить маршруты.
        /// </summary>
        /// <returns>false - user press cancel; else - true</returns>
        private bool CheckModificationAndSave()
        {
            try
            {
                // No prompt appears when there is no M2 or it has no changes. OK saves through
                // SaveData, which shows its own dialog, and the method returns true even if that
                // dialog is cancelled. Cancel returns false.
                if (_currentM2 != null && _currentM2.IsModified())
                {
                    DialogResult dr = MessageBox.Show(
                        string.Format("Маршруты для персонала были изменены.\nСохранить?", _currentM2.Name),
                        Resources.StrSave,
                        MessageBoxButtons.OKCancel);

                    if (dr == DialogResult.OK)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        try
                        {
                            SaveData();
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                        }
                    }
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception while asking or saving is logged and shown, and false is returned,
                // so the caller aborts its switch.
                AllerelLogger.DoReportTraceLog(AllerelUI._rpRMT, "CheckModificationAndSave()", "RouteManagementController", LayerType.UI, null, ex.Message);
                MessageBox.Show("Ошибка при сохранении маршрутов!\n" + ex.Message, Resources.StrMsgBoxTitleRouteManagement, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Очистить путевой лист .
        /// </summary>
        public void ClearRoute(RouteWithOutletsModel route = null)
        {
            // A null argument means the current route.
            if (route == null)
                route = CurrentRoute;

            // Walks backwards because each call removes an entry from this same list. Counting
            // down keeps the remaining indices valid.
            for (int i = route.Outlets.Count - 1; i >= 0; --i)
            {
                RemoveOutletFromRoute(route.Outlets[i], route);
            }
        }

        /// <summary>
        /// Получить результат из службы о построении маршрута
        /// </summary>
        /// <param name="route">Объект маршрута</param>
        /// <param name="optimize">Нужно ли оптимизировать результат</param>
        /// <param name="silentMode">Если тихий режим, то пользователю не будет показываться окна об ошибках/предупреждениях</param>
        /// <returns>Результат из службы</returns>
        public RouteResult GetRouteResultsFromService(RouteWithOutletsModel route, bool optimize, bool silentMode)
        {
            // An empty route returns null without calling the service, and its distances are left
            // unchanged.
            if (route.Outlets.Count <= 0)
                return null;

            RouteParams rp;
            List<OutletInRoute> notZeroOutlets;
            List<OutletInRoute> outletsWithoutCoords;
            // The helper splits the route's outlets into the request and two outlet lists. The
            // lists are used below to rebuild the order from the service's indices.
            RoutingProviderHelper.BuildRouteParams(route, out rp, out outletsWithoutCoords, out notZeroOutlets);
            rp.OptimizeIt = optimize;
            rp.IsRu = (_currentSupervisor.GetCountry() == Country.Russia);

            // Errors are reported against CurrentRoute.RouteId.
            RouteResult result = BuildRouteUsingService(rp, silentMode, CurrentRoute.RouteId);
            // A failed or empty service result zeroes both distances.
            if (result == null)
            {
                route.Distance = 0;
                route.OptDistance = 0;
                return null;
            }

            // Metres are converted to kilometres with one decimal, with halves rounded away from
            // zero. For example, 12250 m gives 12.25 and rounds to 12.3.
            route.Distance = Convert.ToDecimal(Math.Round(result.SourceDistance / 1000d, 1, MidpointRounding.AwayFromZero));
            route.OptDistance = Convert.ToDecimal(Math.Round(result.OptimizedDistance / 1000d, 1, MidpointRounding.AwayFromZero));
            if (optimize && result.OptimizedOrder != null)
            {
                route.IsOptimized = true;
                // After optimization, the route's own distance becomes the optimized one, so
                // Distance and OptDistance are equal.
                route.Distance = Convert.ToDecimal(Math.Round(result.OptimizedDistance / 1000d, 1, MidpointRounding.AwayFromZero));
                List<OutletInRoute> newList = new List<OutletInRoute>(route.Outlets.Count);

                // With a start marker, the service's first index stands for the start point, so it
                // is skipped and the other indices are shifted down by one. For example, order [0,
                // 3, 1, 2] gives outletsWithoutCoords[2], [0], [1].
                int startIndex = route.IsStartMarker ? 1 : 0;
                for (int i = startIndex; i < result.OptimizedOrder.Length; i++)
                {
                    newList.Add(outletsWithoutCoords[result.OptimizedOrder[i] - startIndex]);
                }

                // Points the service rejected are appended in the order returned, then the
                // notZeroOutlets list, so every outlet stays on the route.
                if (result.RejectedPoints != null)
                {
                    for (int i = 0; i < result.RejectedPoints.Length; i++)
                    {
                        newList.Add(outletsWithoutCoords[result.RejectedPoints[i]]);
                    }
                }

                foreach (OutletInRoute outlet in notZeroOutlets)
                    newList.Add(outlet);

                // The list is replaced in place and renumbered, so the stop numbers follow the new
                // order.
                route.Outlets.Clear();
                route.Outlets.AddRange(newList);
                route.RenumberOutlets();
                route.IsOptimized = true;
            }
            return result;
        }

        /// <summary>
        /// Получить результат из службы о построении текущего маршрута
        /// </summary>
        /// <param name="silentMode">Если тихий режим, то пользователю не будет показываться окна об ошибках/предупреждениях</param>
        /// <returns>Результат из службы</returns>
        public RouteResult GetSourceRoute(bool silentMode)
        {
            // Builds the current route in its existing order without optimizing it.
            return GetRouteResultsFromService(CurrentRoute, false, silentMode);
        }

        /// <summary>
        /// Получить путь и оптимальный путь для каждого маршрута
        /// </summary>
        private void GetRouteDistances(RouteWithOutletsModel route)
        {
            // Empty routes keep their distances unchanged.
            if (route.Outlets.Count <= 0)
                return;

            // When both stored distances are present they are only converted to kilometres, with
            // no service call. For example, 8450 gives 8.45 and rounds to 8.5.
            if (route.HasPreDistance && route.HasPreOptDistance)
            {
                route.Distance = Math.Round((route.PreDistance / 1000), 1, MidpointRounding.AwayFromZero);
                route.OptDistance = Math.Round((route.PreOptDistance / 1000), 1, MidpointRounding.AwayFromZero);
                return;
            }

            RouteParams rp;
            List<OutletInRoute> notZeroOutlets;
            List<OutletInRoute> outletsWithoutCoords;
            RoutingProviderHelper.BuildRouteParams(route, out rp, out outletsWithoutCoords, out notZeroOutlets);
            rp.IsRu = (_currentSupervisor.GetCountry() == Country.Russia);

            // Reaching here means at most one stored value exists. Optimization is requested
            // unless only the optimized distance is stored. With neither stored, or only the plain
            // one, the service is asked for both.
            rp.OptimizeIt = !route.HasPreOptDistance || route.HasPreDistance;
            // Runs in silent mode, so warnings from the service stay hidden during saving. Thrown
            // errors are still shown.
            RouteResult result = BuildRouteUsingService(rp, true, route.RouteId);
            if (result == null)
            {
                route.Distance = 0;
                route.OptDistance = 0;
                return;
            }
            route.Distance = Convert.ToDecimal(Math.Round(result.SourceDistance / 1000d, 1, MidpointRounding.AwayFromZero));
            // When only the optimized distance was stored, that value is used. Otherwise the
            // service's optimized distance is used.
            if (route.HasPreOptDistance && !route.HasPreDistance)
                route.OptDistance = Math.Round((route.PreOptDistance / 1000), 1, MidpointRounding.AwayFromZero); 
            else    
                route.OptDistance = Convert.ToDecimal(Math.Round(result.OptimizedDistance / 1000d, 1, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// Загружает сохраненный RouteSet
        /// </summary>
        public void LoadRouteSet()
        {
            // Unsaved edits are offered for saving first. Cancelling keeps the current routes.
            if (!CheckModificationAndSave())
                return;

            LoadRouteSetList(_currentM2.Id);
            OpenSaveRouteSet orsSaveForm = new OpenSaveRouteSet();
            orsSaveForm.SetOptions(false, _currentM2.Id);
            orsSaveForm.RouteSetList = _routeSetList;
            DialogResult saveResult = orsSaveForm.ShowDialog();
            if (saveResult == DialogResult.Cancel)
                return;

            // Retry in the dialog reloads the current supervisor's routes from the database and
            // discards the cache.
            if (saveResult == DialogResult.Retry)
            {
                LoadRouteView(true);
                return;
            }

            // A negative index means no set was chosen, so nothing is loaded.
            if (orsSaveForm.CurrentIndex < 0)
                return;

            int routeSetId = _routeSetList[orsSaveForm.CurrentIndex].RouteSetId;
            LoadRouteSetDetail(_currentM2, routeSetId);
        }

        /// <summary>
        /// Создает необходимые БД-объекты
        /// </summary>
        public void InitDBObjects()
        {
            DataProvider.InitRmt();
        }

        /// <summary>
        /// Копирует маршрут.
        /// </summary>
        /// <param name="overwrite">Перезаписать TT или добавить</param>
        public void CopyRoute(bool overwrite, long destRouteId)
        {
            // The destination must be a route of the current merch. Otherwise the method does
            // nothing.
            RouteWithOutletsModel destRoute = GetRouteById(destRouteId);
            if (destRoute == null)
                return;

            // Takes a snapshot of the source outlets first. When the destination is the current
            // route and overwrite is set, ClearRoute empties the very list being copied.
            List<OutletInRoute> backupSrcOutlets = new List<OutletInRoute>(CurrentRoute.CountTt);
            foreach (OutletInRoute outletInRoute in CurrentRoute.Outlets)
            {
                backupSrcOutlets.Add(outletInRoute);
            }

            if (overwrite)
            {
                ClearRoute(destRoute);
            }

            // Copies go through AddOutletToRoute, so outlets already on the destination are
            // skipped. Copying to a real route also takes them off the RouteId 0 entry.
            foreach (OutletInRoute sourceOutlets in backupSrcOutlets)
            {
                AddOutletToRoute(destRoute, sourceOutlets.Outlet);
            }
        }

        /// <summary>
        /// Получить полную информацию выбранного ТТ
        /// </summary>
        public void GetFullInfo(OutletModel outlet)
        {
            DataTable dtFullInfo = DataProvider.GetFullInfo(outlet.Id);
            // A null table leaves the outlet unchanged. Otherwise only the first row is read.
            if (dtFullInfo == null)
            {
                return;
            }
            OutletFullModel outletFullModel = new OutletFullModel(outlet.Id);
            DataRow dr = dtFullInfo.Rows[0];
            outletFullModel.SetTypeName((string)dr["OLtype_name"]);
            outletFullModel.SetCategory((string)dr["Category"]);

            // Each statistic column maps DBNull to null and otherwise casts to its type.
            if (dr["SALE_SoldVolumeCur"] == DBNull.Value)
            {
                outletFullModel.SetSaleVolume(null);
            }
            else
            {
                outletFullModel.SetSaleVolume((decimal?)dr["SALE_SoldVolumeCur"]);
            }

            if (dr["MiddleCountSales"] == DBNull.Value)
            {
                outletFullModel.SetAvgShipmentCount(null);
            }
            else
            {
                outletFullModel.SetAvgShipmentCount((decimal?)dr["MiddleCountSales"]);
            }

            if (dr["MiddleCountVisits"] == DBNull.Value)
            {
                outletFullModel.SetAvgVisitCount(null);
            }
            else
            {
                outletFullModel.SetAvgVisitCount((decimal?)dr["MiddleCountVisits"]);
            }

            if (dr["MiddleSkuAtt"] == DBNull.Value)
            {
                outletFullModel.SetAverageSku(null);
            }
            else
            {
                outletFullModel.SetAverageSku((int?)dr["MiddleSkuAtt"]);
            }

            if (dr["StrikeRate"] == DBNull.Value)
            {
                outletFullModel.SetStrikeRate(null);
            }
            else
            {
                outletFullModel.SetStrikeRate((decimal?)dr["StrikeRate"]);
            }
            outlet.FullInfoOutlet = outletFullModel;
        }
        #endregion

        #region RouteActions

        #region AddTT
        /// <summary>
        /// Добавляет ТТ в конец путевого листа.
        /// </summary>
        public bool AddOutletToRoute(OutletModel outlet)
        {
            return InsertOutletToRoute(-1, outlet);
        }

        /// <summary>
        /// Добавляет ТТ в путевой лист в указанное место.
        /// </summary>
        /// <param name="index">Если число больше либо равно кол-ву позиций в маршруте, то помещает ТТ в конец, иначе - на указанную позицию</param>
        public bool InsertOutletToRoute(int index, OutletModel outlet)
        {
            // Requires a current route, and _currentMerch is recorded as the merch owning the new
            // membership.
            bool exists = CurrentRoute.OutletExists(outlet);
            // The stored distances are invalidated even when the store is already present, and
            // membership on a real route is recorded before the duplicate check. This keeps the
            // outlet's route list up to date.
            CurrentRoute.HasPreDistance = CurrentRoute.HasPreOptDistance = false;

            RouteModel route = new RouteModel(CurrentRoute.RouteId);
            route.Assign(CurrentRoute);
            // Route 0 memberships are not recorded, because that entry is not a real route.
            if (CurrentRoute.RouteId != 0)
                outlet.AddMerchRoute(_currentMerch, route);

            if (exists)
                return false;

            OutletInRoute oir = new OutletInRoute(outlet);
            CurrentRoute.InsertOutlet(index, oir);
            // After insertion into a real route, the outlet is taken off the RouteId 0 entry.
            // RemoveOutletFromRoute does not re-add it there, because that entry's RouteId is not
            // positive.
            if (CurrentRoute.RouteId != 0)
                RemoveOutletFromRoute(oir, OtherRoute);
            return true;
        }

        /// <summary>
        /// Добавить ТТ в путевой лист по номеру маршрута.
        /// </summary>
        /// <param name="routeId">Id маршрута</param>
        /// <param name="outlet">Magazin</param>
        public bool AddOutletToRoute(long routeId, OutletModel outlet)
        {
            RouteWithOutletsModel route = GetRouteById(routeId);
            if (route == null)
                return false;

            return AddOutletToRoute(route, outlet);
        }

        /// <summary>
        /// Добавить ТТ в путевой лист.
        /// </summary>
        public bool AddOutletToRoute(RouteWithOutletsModel route, OutletModel outlet)
        {
            // Duplicates are refused before the stored distances are invalidated, unlike
            // InsertOutletToRoute.
            bool exists = route.OutletExists(outlet);
            if (exists)
                return false;

            route.HasPreDistance = false;
            route.HasPreOptDistance = false;

            OutletInRoute oir = new OutletInRoute(outlet);
            bool added = route.AddOutlet(oir);
            // Success is judged by the list membership, not by the return value of AddOutlet. A
            // real route then reports true even when AddOutlet returned false.
            if (!route.Outlets.Contains(oir))
                return false;

            if (route.RouteId != 0)
            {
                RouteModel r = new RouteModel(route.RouteId);
                r.Assign(route);
                outlet.AddMerchRoute(_currentMerch, r);
                RemoveOutletFromRoute(oir, OtherRoute);
                return true;
            }
            return added;
        }

        /// <summary>
        /// Добавляет ТТ в путевой лист по номеру маршрута.
        /// </summary>
        public bool AddOutletToRoute(long routeId, OutletInRoute outletInRoute)
        {
            RouteWithOutletsModel route = GetRouteById(routeId);
            if (route == null)
                return false;

            return AddOutletToRoute(route, outletInRoute);
        }

        /// <summary>
        /// Добавляет ТТ в путевой лист и делает все необходимые изменения.
        /// </summary>
        public bool AddOutletToRoute(RouteWithOutletsModel route, OutletInRoute outletInRoute)
        {
            // Invalidates stored distances before adding, even if the add ends up not taking
            // effect.
            route.HasPreDistance = route.HasPreOptDistance = false;
            bool added = route.AddOutlet(outletInRoute);

            if (!route.Outlets.Contains(outletInRoute))
                return false;

            if (route.RouteId != 0)
            {
                // The RouteModel is created with the current route's id and then filled from the
                // target route by Assign.
                RouteModel r = new RouteModel(CurrentRoute.RouteId);
                r.Assign(route);
                outletInRoute.Outlet.AddMerchRoute(_currentMerch, r);
                // Moving onto a real route removes the same wrapper from the RouteId 0 entry.
                RemoveOutletFromRoute(outletInRoute, OtherRoute);
            }

            return added;
        }
        #endregion

        #region RemoveTT
        /// <summary>
        /// Удаляет ТТ из путевого листа.
        /// </summary>
        public bool RemoveOutletFromRoute(OutletInRoute outletInRoute, RouteWithOutletsModel route)
        {
            // Stored distances are invalidated because the route's stops change.
            route.HasPreDistance = route.HasPreOptDistance = false;
            bool result = route.RemoveOutlet(outletInRoute);

            // Removing an outlet from a real route moves it to the RouteId 0 entry once it is on
            // no route of the current merch. Removals from the RouteId 0 entry itself are never
            // re-added, so the two methods do not call each other in a loop.
            if (!outletInRoute.Outlet.IsOnRoutes(_currentMerch) && route.RouteId > 0)
            {
                AddOutletToRoute(OtherRoute, outletInRoute);
            }

            return result;
        }

        /// <summary>
        /// Удаляет ТТ из путевого листа.
        /// </summary>
        public bool RemoveOutletFromRoute(OutletInRoute outletInRoute)
        {
            // Removes from the current route.
            return RemoveOutletFromRoute(outletInRoute, CurrentRoute);
        }
        #endregion

        #region ServicesAndHelpers
        public void CompleteM2Cashe()
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Loads every supervisor of the customer whose M2 is missing or not loaded, then
                // rebuilds the merch list from the current M2, because loading overwrote
                // _merchList. Errors are logged and shown.
                List<SupervisorModel> supervisorsNotLoaded = FindM2NotLoadedToCache();
                if (supervisorsNotLoaded.Count > 0)
                {
                    foreach (SupervisorModel supervisor in supervisorsNotLoaded)
                    {
                        FillM2Model(supervisor);
                    }
                    UpdateCurrentMerchList();
                }

            }
            catch (Exception ex)
            {
                AllerelLogger.DoReportTraceLog(AllerelUI._rpRMT, "CompleteM2Cashe()", "RouteManagementController", LayerType.UI, null, ex.Message);
                MessageBox.Show("Ошибка при загрузке текущих маршрутов!\n" + ex.Message, Resources.StrMsgBoxTitleRouteManagement, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Найти супервайзеров, чьи модели M2Model ещё не загружены в кэш
        /// </summary>
        private List<SupervisorModel> FindM2NotLoadedToCache()
        {
            // A supervisor counts as not loaded when its id is absent from the M2 cache or its
            // cached M2 has IsLoaded false.
            List<SupervisorModel> notLoadedSupervisorList = _supervisorsList.Where(sm => !_m2Cache.Keys.Contains(sm.Id) || !_m2Cache[sm.Id].IsLoaded).ToList();
            return notLoadedSupervisorList;
        }

        private RouteResult BuildRouteUsingService(RouteParams param, bool silentMode, long routeId)
        {
            RouteResult result = null;
            try
            {
                // A null result goes straight back to the caller.
                result = RoutingProviderHelper.BuildRoute(param, routeId);
                if (result == null)
                    return null;

                // Only error codes below -1 produce a warning, and silent mode hides it. A result
                // with code -1 or higher is returned without any message.
                if (result.ErrorCode < -1 && !silentMode)
                {
                    MessageBox.Show(string.Format("{0}.\nКод: {1}.", 
                        result.ErrorMessage, result.ErrorCode),
                        Resources.StrMsgBoxTitleRouteManagement,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and shown even in silent mode, and null is returned. The
                // message names _currentMerch and CurrentRoute, so both must be set when the
                // service throws.
                AllerelLogger.DoReportTraceLog(AllerelUI._rpRMT, "BuildRouteUsingService()", "RouteManagementController", LayerType.UI, null, ex.Message);
                MessageBox.Show(string.Format("Ошибка при обращении к Geo-сервису.\nМерчендайзер: {0} ({1}), Маршрут: {2} ({3})\nКод: {4}. {5}.",
                    _currentMerch.Name, _currentMerch.Id,
                    CurrentRoute.RouteName, CurrentRoute.RouteId,
                    RoutingProviderHelper.LastErrorCode,
                    ex.Message),
                    Resources.StrMsgBoxTitleRouteManagement,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return result;
        }

        public bool CustomerHasNoRoutes
        {
            get
            {
                // LoadSupervisors leaves _currentSupervisor null when the customer has no
                // supervisors or there is no customer, so "no routes" here means "no supervisor
                // selected".
                return _currentSupervisor == null;
            }
        }

        #endregion
        #endregion

        #endregion
    }
}
