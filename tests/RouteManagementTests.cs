/*
 * Tests the route management screen: RouteManagementController wired to its AllerelUIControl view,
 * loaded from the sample data, and the dialogs the controller opens. Open builds the pair in one
 * fixed order. Shown also places the view in a real 1000×700 window, so layout and dialog
 * positions can be measured. Modal prompts are answered either by Answer, which polls
 * Application.OpenForms on a WinForms timer, or by Forms.WhenShown. The constructor resets
 * FiltersHelper's static last-used filters and Dispose disposes the window Shown created, so each
 * test starts from the same filters and leaves no window open.
 */
extern alias RouteManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GMap.NET.WindowsForms;
using RouteManagement::SyraRix.Reports.RouteManagement.Controller;
using RouteManagement::SyraRix.Reports.RouteManagement.DataAccess;
using RouteManagement::SyraRix.Reports.RouteManagement.Model.Outlet;
using RouteManagement::SyraRix.Reports.RouteManagement.Model.Route;
using RouteManagement::SyraRix.Reports.RouteManagement.View;
using RouteManagement::SyraRix.Reports.RouteManagement.WcfRouterService;
using AllerelUIControl = RouteManagement::CyvaLia.AllerelUIControl;
using Xunit;

namespace Tests
{
    /// <summary>Route management (part 034): its controller with its screen against the database stand-in.</summary>
    [Collection("Database")]
    public class RouteManagementTests : IDisposable
    {
        /// <summary>
        /// Set only by Shown, and null for tests that never show the view.
        /// </summary>
        private Form _form;

        /// <summary>
        /// The fixture ties the class to the "Database" collection, and the instance itself is not
        /// kept. The static filters are reset because FiltersHelper_MapsCaptionsAndFrequencies
        /// leaves LastVisitFrequency at 2.
        /// </summary>
        public RouteManagementTests(DatabaseFixture db)
        {
            FiltersHelper.LastShowTT = ShowTTEnum.M2;
            FiltersHelper.LastVisitFrequency = FiltersHelper.AnyFrequency;
        }

        public void Dispose()
        {
            if (_form != null)
                _form.Dispose();
        }

        private static RouteManagementController Open(out AllerelUIControl view)
        {
            // The view is created first and handed the controller before any data is loaded.
            // InitDBObjects then runs before LoadData.
            view = new AllerelUIControl();
            var controller = new RouteManagementController(view);
            view.SetController(controller);
            controller.InitDBObjects();
            controller.LoadData();
            return controller;
        }

        /// <summary>Answers the dialogs the controller opens: the first open form is given to answer.</summary>
        private static void Answer(Action<Form> answer)
        {
            // Call Answer before the controller method that opens a dialog. That method blocks in
            // the dialog's modal loop, and the Tick runs inside that loop every 50 ms.
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                // No modal form yet: keep polling on the next tick.
                if (form == null)
                    return;
                // The timer stops before answering, so each call answers exactly one dialog.
                timer.Stop();
                timer.Dispose();
                answer(form);
            };
            timer.Start();
        }

        private static long[] Ids(RouteWithOutletsModel route)
        {
            // Ids come in visit order, which is the order every route assertion compares.
            return route.Outlets.Select(o => o.Outlet.Id).ToArray();
        }

        [Fact]
        public void LoadData_ListsCustomersSupervisorsMerchandisersRoutesAndOutlets()
        {
            AllerelUIControl view;
            RouteManagementController c = Open(out view);

            // The list ends with the all-customers entry after the named customers.
            Assert.Equal(new[] { "ООО Альфа Ритейл", "ООО Бета Маркет", "ООО Новый клиент", "Все ТС" }, c.GetCustomerList().Select(x => x.Name));
            Assert.Equal(new[] { 10, 11 }, c.GetSupervisorList().Select(s => s.Id));
            Assert.Equal(new[] { 100, 101 }, c.GetMerchList().Select(m => m.Id));
            // The first merchandiser, 100, is current right after loading.
            Assert.Equal(100, c.CurrentM1.Id);
            // Route names are asserted in sorted order, with the other-outlets entry "Другие ТТ"
            // first.
            Assert.Equal(new[] { "Другие ТТ", "Пн - Центр", "Пт - Резерв", "Ср - Север" }, c.GetRoutesForView().Select(r => r.RouteName));

            c.ChangeCurrentRoute(1000);
            // Outlets are listed in visit order, not by id, and are renumbered 1 to 5 in that
            // order.
            Assert.Equal(new long[] { 5003, 5001, 5004, 5002, 5005 }, Ids(c.CurrentRoute));
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, c.CurrentRoute.Outlets.Select(o => o.OlNumber));
            Assert.Equal(new long[] { 5007, 5008 }, Ids(c.OtherRoute));
            // Outlet 5001 lies on two routes of the merchandiser.
            Assert.Equal(2, c.CurrentRoute.Outlets[1].Outlet.RecVisits);
            // Loading alone must not count as an edit, or a save prompt would follow.
            Assert.False(c.CurrentM2.IsModified());
        }

        [Fact]
        public void ChangingCustomerAndMerchandiser_FiltersTheirRoutesAndOutlets()
        {
            AllerelUIControl view;
            RouteManagementController c = Open(out view);

            // Customer 2 changes both the supervisor list (10 and 12) and the merchandiser list
            // (101 only).
            c.ChangeCurrentCustomer(2);
            Assert.Equal(new[] { 10, 12 }, c.GetSupervisorList().Select(s => s.Id));
            Assert.Equal(new[] { 101 }, c.GetMerchList().Select(m => m.Id));
            c.ChangeCurrentRoute(1010);
            // Outlet 5011 of route 1010 belongs to the other customer.
            Assert.Equal(new long[] { 5012, 5015 }, Ids(c.CurrentRoute));

            // Supervisor 12 narrows merchandisers to 120, whose only named route is shown after
            // the other-outlets entry.
            c.ChangeCurrentSupervisor(12);
            Assert.Equal(new[] { 120 }, c.GetMerchList().Select(m => m.Id));
            Assert.Equal(new[] { "Другие ТТ", "Пн - Київ" }, c.GetRoutesForView().Select(r => r.RouteName));
        }

        [Fact]
        public void AllCustomers_ListsAMerchandiserWithoutRoutes()
        {
            AllerelUIControl view;
            RouteManagementController c = Open(out view);

            // Id -1 selects all customers. Merchandiser 102 appears then, even without a route.
            c.ChangeCurrentCustomer(-1);

            Assert.Contains(102, c.GetMerchList().Select(m => m.Id));
        }

        [Fact]
        public void CancellingTheSavePrompt_KeepsTheSupervisorAndItsEdits()
        {
            AllerelUIControl view;
            RouteManagementController c = Open(out view);
            // Removing one outlet makes the supervisor's data modified, so changing supervisor
            // brings up a save prompt.
            c.ChangeCurrentRoute(1000);
            c.RemoveOutletFromRoute(c.CurrentRoute.Outlets[0]);
            Answer(f => { f.DialogResult = DialogResult.Cancel; });

            // Cancel on that prompt aborts the change: supervisor 10 stays current and the removal
            // is not lost.
            c.ChangeCurrentSupervisor(11);

            Assert.Equal(10, c.GetCurrentSupervisor().Id);
            Assert.True(c.CurrentM2.IsModified());
        }

        [Fact]
        public void CustomerWithoutSupervisors_IsReportedAndShowsNothing()
        {
            AllerelUIControl view;
            RouteManagementController c = Open(out view);
            string message = null;
            // The callback records the message box title and closes it, so ChangeCurrentCustomer
            // can return.
            Answer(f => { message = f.Text; f.Close(); });

            c.ChangeCurrentCustomer(3);

            Assert.Equal("Управление маршрутами", message);
            // Customer 3 has no supervisors, so the merchandiser, route and outlet state from
            // supervisor 10 is cleared to null or empty.
            Assert.True(c.CustomerHasNoRoutes);
            Assert.Empty(c.GetSupervisorList());
            // The previous supervisor's merchandiser, route and outlets are gone from the screen.
            Assert.Null(c.CurrentM2);
            Assert.Empty(c.GetMerchList());
            Assert.Null(c.CurrentRoute);
            Assert.Null(c.OtherRoute);
            // After RefreshData the view must match that empty state, with Save disabled.
            view.RefreshData();
            Assert.Empty(Find<ListBox>(view, "otherOutlets").Items);
            Assert.False(Button(view, "Сохранить...").Enabled);
        }

        [Fact]
        public void OutletIsInsertedBeforeTheChosenOneOfTheRoute()
        {
            AllerelUIControl view;
            RouteManagementController c = Shown(out view);
            c.ChangeCurrentRoute(1000);
            view.RefreshData();
            var other = Find<ListBox>(view, "otherOutlets");
            Assert.Equal(new long[] { 5007, 5008 }, other.Items.Cast<OutletInRoute>().Select(o => o.Outlet.Id));

            // Route item 1 is 5001 and other-outlets item 0 is 5007. Insert puts 5007 at position
            // 1, ahead of 5001, and removes it from the other outlets.
            Find<ListBox>(view, "routeOutlets").SelectedIndex = 1;
            other.SelectedIndex = 0;
            Button(view, "Вставить перед выбранной").PerformClick();

            Assert.Equal(new long[] { 5003, 5007, 5001, 5004, 5002, 5005 }, Ids(c.CurrentRoute));
            Assert.Equal(new long[] { 5008 }, Ids(c.OtherRoute));
        }

        [Fact]
        public void OutletIsAddedToTheOtherOutletsRoute()
        {
            AllerelUIControl view;
            RouteManagementController c = Open(out view);
            // Route 0 is the other-outlets route: AddOutletToRoute returns true and appends 5006
            // after 5007 and 5008.
            c.ChangeCurrentRoute(0);

            Assert.True(c.AddOutletToRoute(c.OLCache[5006]));

            Assert.Equal(new long[] { 5007, 5008, 5006 }, Ids(c.OtherRoute));
        }

        [Fact]
        public void RouteIsCopiedOverTheChosenRoute()
        {
            AllerelUIControl view;
            RouteManagementController c = Shown(out view);
            c.ChangeCurrentRoute(1000);
            view.RefreshData();
            var target = Find<ComboBox>(view, "copyTarget");
            // The target is picked from the combo's own route objects by RouteId, 1001.
            target.SelectedItem = target.Items.Cast<RouteWithOutletsModel>().Single(r => r.RouteId == 1001);
            Find<CheckBox>(view, "copyOverwrite").Checked = true;

            // With overwrite checked, the copy replaces route 1001's outlets with route 1000's, in
            // the same order.
            Button(view, "Копировать в маршрут").PerformClick();

            Assert.Equal(Ids(c.CurrentRoute), Ids(c.GetRouteById(1001)));
            // 5006 was on route 1001 only: it goes to the merchandiser's other outlets.
            Assert.Contains(5006L, Ids(c.OtherRoute));
            // Copying counts as an edit, like insert and remove.
            Assert.True(c.CurrentM2.IsModified());
        }

        [Fact]
        public void StoredRoutesOfTheMerchandiserAreShownWithTheirOutlets()
        {
            AllerelUIControl view;
            Shown(out view);
            int routes = 0, outlets = 0;
            Forms.WhenShown<StoredRoutes>(f =>
            {
                // Selecting a grid row by its RouteName cell reloads the outlet grid. The counts
                // are taken inside the callback, before the dialog closes.
                routes = f.Routes.Rows.Count;
                f.Routes.CurrentCell = f.Routes.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["RouteName"].Value.Equals("Пн - Центр")).Cells[0];
                outlets = f.Outlets.Rows.Count;
                f.Close();
            });

            Button(view, "Маршруты в БД...").PerformClick();

            // The merchandiser has three stored routes, and the chosen one has five outlets.
            Assert.Equal(3, routes);
            Assert.Equal(5, outlets);
        }

        [Fact]
        public void OpenDialogIsCentredOnTheHost()
        {
            AllerelUIControl view;
            RouteManagementController c = Shown(out view);
            Form host = view.FindForm();
            System.Drawing.Point centre = System.Drawing.Point.Empty;
            Forms.WhenShown<OpenSaveRouteSet>(d => { centre = new System.Drawing.Point(d.Left + d.Width / 2, d.Top + d.Height / 2); d.Close(); });

            c.LoadRouteSet();

            // The two-pixel margin allows for integer halving of odd widths and heights.
            Assert.InRange(centre.X, host.Left + host.Width / 2 - 2, host.Left + host.Width / 2 + 2);
            Assert.InRange(centre.Y, host.Top + host.Height / 2 - 2, host.Top + host.Height / 2 + 2);
        }

        /// <summary>The screen in a shown window, as the host shows it.</summary>
        private RouteManagementController Shown(out AllerelUIControl view)
        {
            RouteManagementController c = Open(out view);
            // Manual placement with fixed bounds makes screen positions predictable. The window is
            // kept in _form so Dispose can free it.
            var form = _form = new Form { StartPosition = FormStartPosition.Manual, Bounds = new System.Drawing.Rectangle(300, 200, 1000, 700) };
            form.Controls.Add(view);
            form.Show();
            return c;
        }

        [Fact]
        public void AtTheHostsOpeningSizeBothOutletListsShowThreeRows()
        {
            AllerelUIControl view;
            Shown(out view);
            // The window is resized to the host's report area, and DoEvents lets layout run before
            // the list heights are read.
            _form.ClientSize = Forms.HostReportArea;
            Application.DoEvents();
            foreach (string name in new[] { "routeOutlets", "otherOutlets" })
            {
                var list = Find<ListBox>(view, name);
                // Each outlet list must have room for at least three items, and the failure
                // message gives the actual height.
                Assert.True(list.ClientSize.Height >= 3 * list.ItemHeight, name + " is " + list.ClientSize.Height + " pixels high");
            }
        }

        private static Button Button(Control view, string text)
        {
            // Buttons are found by caption, so these tests depend on the captions shown on screen.
            return Find<Button>(view, b => b.Text == text);
        }

        [Fact]
        public void GetFullInfo_ComputesTheOutletsFiguresFromItsVisits()
        {
            AllerelUIControl view;
            RouteManagementController c = Open(out view);
            c.ChangeCurrentRoute(1000);
            // Item 1 of route 1000 is outlet 5001.
            var outlet = c.CurrentRoute.Outlets[1].Outlet;

            c.GetFullInfo(outlet);

            Assert.Equal(5001, outlet.FullInfoOutlet.Id);
            Assert.Equal("Продукты", outlet.FullInfoOutlet.GetTypeName());
            Assert.Equal("A", outlet.FullInfoOutlet.GetCategory());
            // 8 weekly visits over 3 months, every third without a shipment.
            Assert.Equal(8m / 3, outlet.FullInfoOutlet.GetAvgVisitCount().Value, 2);
            Assert.True(outlet.FullInfoOutlet.GetSaleVolume() > 0);
            // FullInfo is markup text: the type name is wrapped in a color tag.
            Assert.Contains("<color=#FF8C00>Продукты</color>", outlet.FullInfoOutlet.FullInfo);

            // An outlet that was never visited has no figures.
            var never = c.OLCache[5008];
            c.GetFullInfo(never);
            // For 5008, the sale volume and strike rate are null, not zero.
            Assert.Null(never.FullInfoOutlet.GetSaleVolume());
            Assert.Null(never.FullInfoOutlet.GetStrikeRate());
        }

        [Fact]
        public void OptimizingARoute_ReordersItsOutletsAndDrawsItOnTheMap()
        {
            AllerelUIControl view;
            RouteManagementController c = Open(out view);
            c.ChangeCurrentRoute(1000);
            // The route and distance from before optimizing are captured to compare against the
            // optimized distance.
            RouteResult source = c.GetSourceRoute(true);
            decimal sourceKm = c.CurrentRoute.Distance;

            // A result with ErrorCode 0 marks the route optimized, and its new distance becomes
            // both Distance and OptDistance.
            RouteResult result = c.GetRouteResultsFromService(c.CurrentRoute, true, true);

            Assert.Equal(0, result.ErrorCode);
            Assert.True(c.CurrentRoute.IsOptimized);
            Assert.True(c.CurrentRoute.Distance <= sourceKm);
            Assert.Equal(c.CurrentRoute.Distance, c.CurrentRoute.OptDistance);
            // The start point (home) is sent first; 5005 has no coordinates and goes last.
            Assert.Equal(5, result.OptimizedOrder.Length);
            // Home is point 0 in the order sent. The other four entries are the outlets that have
            // coordinates.
            Assert.Equal(0, result.OptimizedOrder[0]);
            Assert.Equal(5005, c.CurrentRoute.Outlets.Last().Outlet.Id);
            // After reordering, the outlets are renumbered from 1, and the change counts as an
            // edit.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, c.CurrentRoute.Outlets.Select(o => o.OlNumber));
            Assert.True(c.CurrentM2.IsModified());

            view.RefreshData();
            GMapControl map = Find<GMapControl>(view);
            GMapRoute line = map.Overlays.Single(o => o.Id == "route").Routes.Single();
            // The drawn line has six points, starts at the start marker, and its length matches
            // Distance to the nearest unit.
            Assert.Equal(6, line.Points.Count);
            Assert.Equal(line.Points[0], c.CurrentRoute.StartMarker.Position);
            Assert.Equal((double)c.CurrentRoute.Distance, line.Distance, 0);
        }

        [Fact]
        public void RoutingService_ReportsRoutesItCannotBuild()
        {
            // With no points, the result, LastErrorCode and LastErrorMsg all carry -2.
            RouteResult empty = RoutingProviderHelper.BuildRoute(new RouteParams { Points = new GeoPoint[0] }, 1);
            Assert.Equal(-2, empty.ErrorCode);
            Assert.Equal(-2, RoutingProviderHelper.LastErrorCode);
            Assert.Contains("Код: -2", RoutingProviderHelper.LastErrorMsg);

            // A round trip starting at 0,0 fails with -3.
            RouteResult badStart = RoutingProviderHelper.BuildRoute(new RouteParams { IsRound = true, OptimizeIt = true,
                Points = new[] { new GeoPoint { Lat = 0, Lon = 0 }, new GeoPoint { Lat = 55.7, Lon = 37.6 } } }, 1);
            Assert.Equal(-3, badStart.ErrorCode);

            RouteResult rejected = RoutingProviderHelper.BuildRoute(new RouteParams { OptimizeIt = true,
                Points = new[] { new GeoPoint { Lat = 55.7, Lon = 37.6 }, new GeoPoint { Lat = 95, Lon = 37.6 }, new GeoPoint { Lat = 55.8, Lon = 37.6 } } }, 1);
            Assert.Equal(new[] { 1 }, rejected.RejectedPoints);
            Assert.Equal(new[] { 0, 2 }, rejected.OptimizedOrder);
            // 11119 is about the length of 0.1° of latitude, the gap between the two remaining
            // points.
            Assert.Equal(11119, rejected.SourceDistance, 0);
            // A successful call resets LastErrorMsg to empty after the earlier failures.
            Assert.Equal(string.Empty, RoutingProviderHelper.LastErrorMsg);
        }

        [Fact]
        public void ChangedRoute_IsSavedAsARouteSetAndBecomesTheCurrentRoute()
        {
            AllerelUIControl view;
            RouteManagementController c = Open(out view);
            c.ChangeCurrentSupervisor(11);
            c.ChangeCurrentRoute(1100);
            // Removing 5023, which is on no other route of this merchandiser, moves it to the
            // other outlets and marks the data modified.
            Assert.True(c.RemoveOutletFromRoute(c.CurrentRoute.Outlets.Single(o => o.Outlet.Id == 5023)));
            // An outlet on none of the merchandiser's routes goes to his other outlets.
            Assert.Equal(new long[] { 5023 }, Ids(c.OtherRoute));
            Assert.True(c.CurrentM2.IsModified());
            // The set count before saving lets the test check that exactly one set is added.
            int before = DataProvider.GetRouteSet(11).Rows.Count;

            // The callback names the set, ticks loading into SW, and accepts the dialog that
            // SaveData opens.
            Answer(f => { var d = (OpenSaveRouteSet)f; d.Comment = "Юг без кафе"; d.IsLoad = true; d.AcceptChoice(); });
            c.SaveData();
            // Saved: opening another set does not ask to save again.
            Assert.False(c.CurrentM2.IsModified());

            var sets = DataProvider.GetRouteSet(11);
            Assert.Equal(before + 1, sets.Rows.Count);
            // The new set is the first row returned.
            Assert.Equal("Юг без кафе", sets.Rows[0]["Comment"]);
            // Loaded into SW: the saved route is today's route now.
            AllerelUIControl view2;
            // A new controller reads the database again, so these checks prove the saved route
            // replaced route 1100 there.
            RouteManagementController reopened = Open(out view2);
            reopened.ChangeCurrentSupervisor(11);
            reopened.ChangeCurrentRoute(1100);
            Assert.Equal(new long[] { 5021, 5022 }, Ids(reopened.CurrentRoute));
            Assert.True(reopened.CurrentRoute.HasPreDistance);
        }

        [Fact]
        public void SavedRouteSet_IsOpenedInPlaceOfTodaysRoutes()
        {
            AllerelUIControl view;
            RouteManagementController c = Open(out view);

            // The set is picked by its comment, and AcceptChoice closes the dialog with that
            // choice.
            Answer(f => { var d = (OpenSaveRouteSet)f; d.CurrentIndex = d.RouteSetList.FindIndex(s => s.Comment == "Зимние маршруты"); d.AcceptChoice(); });
            c.LoadRouteSet();

            c.ChangeCurrentRoute(1000);
            // Route 1000 now has the set's outlets and its stored distance of 6100, and route 1001
            // changes too.
            Assert.Equal(new long[] { 5001, 5002, 5003 }, Ids(c.CurrentRoute));
            Assert.True(c.CurrentRoute.HasPreDistance);
            Assert.Equal(6100m, c.CurrentRoute.PreDistance);
            Assert.Equal(new long[] { 5006, 5007 }, Ids(c.GetRouteById(1001)));
            // Opening a set is not an edit, so no save prompt would follow.
            Assert.False(c.CurrentM2.IsModified());
        }

        [Fact]
        public void SaveDialog_AsksForANameAndOffersSwOnlyWhereAllowed()
        {
            using (var dialog = new OpenSaveRouteSet())
            {
                // The load-into-SW box is disabled with second argument 10 and enabled with 11. A
                // new dialog has RouteSetId 0.
                dialog.SetOptions(true, 10);
                Assert.False(IsLoadEnabled(dialog));
                dialog.SetOptions(true, 11);
                Assert.True(IsLoadEnabled(dialog));
                Assert.Equal(0, dialog.RouteSetId);
            }
        }

        private static bool IsLoadEnabled(OpenSaveRouteSet dialog)
        {
            // The box is found by caption among the dialog's direct controls only.
            return dialog.Controls.OfType<CheckBox>().Single(x => x.Text == "Загрузить в SW").Enabled;
        }

        [Fact]
        public void FiltersHelper_MapsCaptionsAndFrequencies()
        {
            // "Все" maps to Unknown rather than to a specific filter.
            Assert.Equal(ShowTTEnum.Cust, FiltersHelper.GetShowTT("ТС"));
            Assert.Equal(ShowTTEnum.Unknown, FiltersHelper.GetShowTT("Все"));
            Assert.Equal(FiltersHelper.AnyFrequency, FiltersHelper.GetVisitFrequency("Любой"));
            Assert.Equal(2, FiltersHelper.GetVisitFrequency("2"));
            // A caption that is not a number throws FormatException.
            Assert.Throws<FormatException>(() => FiltersHelper.GetVisitFrequency("часто"));
            // The successful "2" call is stored in LastVisitFrequency, and the failed call that
            // followed left it unchanged.
            Assert.Equal(2, FiltersHelper.LastVisitFrequency);
        }

        private static T Find<T>(Control parent) where T : Control
        {
            return Find<T>(parent, c => true);
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return Find<T>(parent, c => c.Name == name);
        }

        private static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            // Depth-first: each child is tested, then its descendants, before the next sibling.
            // The first match in that order is returned, or null if there is none.
            foreach (Control child in parent.Controls)
            {
                var found = child as T;
                if (found == null || !match(found))
                    found = Find(child, match);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
