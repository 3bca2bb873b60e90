/*
 * Route management view: a filter bar on top, the current route's outlets and the merchandiser's
 * other outlets on the left, an info box at the bottom and a map filling the rest. It holds no
 * route data itself. Every button and combo change calls IRouteManagementController and then
 * RefreshData, which refills the combos and lists from the controller's state and redraws the map.
 * SetController must come before the buttons are used, since most handlers dereference
 * _controller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.WindowsForms;
using SyraRix.Core.Common.DataConverter;
using SyraRix.Reports.RouteManagement.Controller;
using SyraRix.Reports.RouteManagement.Model.Merch;
using SyraRix.Reports.RouteManagement.Model.Outlet;
using SyraRix.Reports.RouteManagement.Model.Route;
using SyraRix.Reports.RouteManagement.Model.Supervisor;
using SyraRix.Reports.RouteManagement.View;

namespace CyvaLia
{
    /// <summary>
    /// Route management screen: filters (customer, supervisor, merchandiser, route, which outlets
    /// the map shows, visit frequency), the outlets of the current route and the merchandiser's
    /// other outlets, the map, and the route actions.
    /// </summary>
    public class AllerelUIControl : UserControl, IRMTView
    {
        private IRouteManagementController _controller;
        /// <summary>
        /// True while RefreshData refills the combos; OnFilter ignores selection changes then.
        /// </summary>
        private bool _updating;
        /// <summary>
        /// Holds the last outlet picked on the map or in either list; the info button shows it, and
        /// AddSelected falls back to it.
        /// </summary>
        private OutletModel _selectedOutlet;

        private readonly ImageList _images = new ImageList();
        private readonly ComboBox _customers = NewCombo(170);
        private readonly ComboBox _supervisors = NewCombo(170);
        private readonly ComboBox _merchs = NewCombo(170);
        private readonly ComboBox _routes = NewCombo(170);
        /// <summary>
        /// UpdateMap filters by FiltersHelper.LastShowTT and LastVisitFrequency rather than by
        /// these two combos' items.
        /// </summary>
        private readonly ComboBox _showTT = NewCombo(90);
        private readonly ComboBox _frequency = NewCombo(70);
        private readonly ComboBox _copyTarget = new ComboBox { Name = "copyTarget", DropDownStyle = ComboBoxStyle.DropDownList, Width = 110 };
        private readonly CheckBox _copyOverwrite = new CheckBox { Name = "copyOverwrite", Text = "Заменить", AutoSize = true };
        /// <summary>
        /// Holds the buttons made through RouteAction; RefreshData disables them all when the
        /// customer has no routes.
        /// </summary>
        private readonly List<Button> _routeActions = new List<Button>();
        /// <summary>
        /// Both lists hold OutletInRoute items and display their OutletInfo.
        /// </summary>
        private readonly ListBox _routeOutlets = new ListBox { Name = "routeOutlets", Dock = DockStyle.Fill, DisplayMember = "OutletInfo", IntegralHeight = false };
        private readonly ListBox _otherOutlets = new ListBox { Name = "otherOutlets", Dock = DockStyle.Fill, DisplayMember = "OutletInfo", IntegralHeight = false };
        private readonly Label _routeCaption = new Label { Dock = DockStyle.Top, Height = 20, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
        private readonly Label _distance = new Label { Dock = DockStyle.Top, Height = 20 };
        private readonly Label _info = new Label { Dock = DockStyle.Bottom, Height = 60, BorderStyle = BorderStyle.FixedSingle };
        private readonly GMapControl _map = new GMapControl { Dock = DockStyle.Fill };
        /// <summary>
        /// Outlet markers and the current route's line live in separate overlays, so UpdateMap can
        /// clear and rebuild both on every call.
        /// </summary>
        private readonly GMapOverlay _outletsOverlay = new GMapOverlay("outlets");
        private readonly GMapOverlay _routeOverlay = new GMapOverlay("route");

        public AllerelUIControl()
        {
            Dock = DockStyle.Fill;
            CreateImages();

            var filters = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 66, WrapContents = true, Padding = new Padding(3) };
            AddLabeled(filters, "ТС:", _customers);
            AddLabeled(filters, "М2:", _supervisors);
            AddLabeled(filters, "М1:", _merchs);
            AddLabeled(filters, "Маршрут:", _routes);
            AddLabeled(filters, "Показать ТТ:", _showTT);
            AddLabeled(filters, "Частота:", _frequency);
            // Route actions are kept in _routeActions for enabling; the plain buttons below stay
            // enabled.
            filters.Controls.Add(RouteAction("Открыть...", delegate { _controller.LoadRouteSet(); RefreshData(); }));
            filters.Controls.Add(RouteAction("Сохранить...", delegate { _controller.SaveData(); RefreshData(); }));
            filters.Controls.Add(NewButton("Построить маршрут", delegate { BuildRoute(false); }));
            filters.Controls.Add(NewButton("Оптимизировать", delegate { BuildRoute(true); }));
            // Clear acts only when a route is current; the other actions check this inside their
            // own methods.
            filters.Controls.Add(NewButton("Очистить маршрут", delegate { if (_controller.CurrentRoute != null) { _controller.ClearRoute(); RefreshData(); } }));
            filters.Controls.Add(RouteAction("Маршруты в БД...", delegate { ShowStoredRoutes(); }));

            _showTT.Items.AddRange(new object[] { "ТС", "М2", "М1", "Маршрут" });
            _frequency.Items.AddRange(new object[] { "Любой", "1", "2", "3", "4", "5", "6", "7" });
            // These initial selections run before the handlers are attached further down, so they
            // reach neither FiltersHelper nor UpdateMap.
            _showTT.SelectedIndex = 1;
            _frequency.SelectedIndex = 0;

            var routeButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 64 };
            routeButtons.Controls.Add(NewButton("Убрать из маршрута", delegate { RemoveSelected(); }));
            routeButtons.Controls.Add(NewButton("Информация о ТТ", delegate { ShowInfo(_selectedOutlet); }));
            routeButtons.Controls.Add(_copyTarget);
            routeButtons.Controls.Add(_copyOverwrite);
            routeButtons.Controls.Add(NewButton("Копировать в маршрут", delegate { CopyRoute(); }));
            var otherButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
            otherButtons.Controls.Add(NewButton("Добавить в маршрут", delegate { AddSelected(-1); }));
            // Insert uses the route list's selection; with none, SelectedIndex is -1, which
            // AddSelected passes on as an append.
            otherButtons.Controls.Add(NewButton("Вставить перед выбранной", delegate { AddSelected(_routeOutlets.SelectedIndex); }));

            // Docking is laid out from the last-added control back: the caption docks topmost with
            // the distance below it, the buttons sit at the bottom and the list fills what is
            // left.
            var routePanel = new Panel { Dock = DockStyle.Fill };
            routePanel.Controls.Add(_routeOutlets);
            routePanel.Controls.Add(routeButtons);
            routePanel.Controls.Add(_distance);
            routePanel.Controls.Add(_routeCaption);
            var otherPanel = new Panel { Dock = DockStyle.Fill };
            otherPanel.Controls.Add(_otherOutlets);
            otherPanel.Controls.Add(otherButtons);
            otherPanel.Controls.Add(new Label { Dock = DockStyle.Top, Height = 20, Text = "Другие ТТ мерчендайзера", Font = _routeCaption.Font });

            var left = new TableLayoutPanel { Dock = DockStyle.Left, Width = 380, RowCount = 2, ColumnCount = 1 };
            left.RowStyles.Add(new RowStyle(SizeType.Percent, 60));
            left.RowStyles.Add(new RowStyle(SizeType.Percent, 40));
            left.Controls.Add(routePanel, 0, 0);
            left.Controls.Add(otherPanel, 0, 1);

            _map.Overlays.Add(_outletsOverlay);
            _map.Overlays.Add(_routeOverlay);
            // Markers carry their OutletModel in Tag; a marker without one clears the selection.
            _map.OnMarkerClick += (marker, e) => SelectOutlet(marker.Tag as OutletModel);

            // The Fill-docked map is added first, so the filters, left panel and info box take
            // their edges before it.
            Controls.Add(_map);
            Controls.Add(_info);
            Controls.Add(left);
            Controls.Add(filters);

            // Each filter combo passes its selected model's id to the matching Change call.
            // OnFilter then refreshes the whole view, so changing the customer also refills the
            // supervisor, merchandiser and route combos.
            _customers.SelectedIndexChanged += delegate { OnFilter(_customers, item => _controller.ChangeCurrentCustomer(((CustomerSimpleModel)item).Id)); };
            _supervisors.SelectedIndexChanged += delegate { OnFilter(_supervisors, item => _controller.ChangeCurrentSupervisor(((SupervisorModel)item).Id)); };
            _merchs.SelectedIndexChanged += delegate { OnFilter(_merchs, item => _controller.ChangeCurrentMerch(((MerchModel)item).Id)); };
            _routes.SelectedIndexChanged += delegate { OnFilter(_routes, item => _controller.ChangeCurrentRoute(((RouteWithOutletsModel)item).RouteId)); };
            _showTT.SelectedIndexChanged += delegate
            {
                // Switching to the customer-wide display first asks the controller to complete
                // M2Cache, which UpdateMap reads for that display.
                if (FiltersHelper.GetShowTT((string)_showTT.SelectedItem) == ShowTTEnum.Cust && _controller != null)
                {
                    _controller.CompleteM2Cashe();
                }
                UpdateMap();
            };
            _frequency.SelectedIndexChanged += delegate { FiltersHelper.GetVisitFrequency((string)_frequency.SelectedItem); UpdateMap(); };
            // Selecting in either list shows that outlet's info, as a marker click does.
            _routeOutlets.SelectedIndexChanged += delegate { var o = _routeOutlets.SelectedItem as OutletInRoute; if (o != null) SelectOutlet(o.Outlet); };
            _otherOutlets.SelectedIndexChanged += delegate { var o = _otherOutlets.SelectedItem as OutletInRoute; if (o != null) SelectOutlet(o.Outlet); };
        }

        public void SetController(IRouteManagementController controller)
        {
            _controller = controller;
        }

        #region IRMTView

        public ImageList Images
        {
            get { return _images; }
        }

        public void RefreshData()
        {
            // There is nothing to show before SetController.
            if (_controller == null)
            {
                return;
            }

            // Fill sets SelectedItem, which raises SelectedIndexChanged; with _updating set,
            // OnFilter ignores it, and finally resets the flag even when the controller throws.
            _updating = true;
            try
            {
                Fill(_customers, _controller.GetCustomerList(), _controller.CurrentCustomer);
                Fill(_supervisors, _controller.GetSupervisorList(), _controller.CurrentSupervisor);
                Fill(_merchs, _controller.GetMerchList(), _controller.CurrentMerch);
                Fill(_routes, _controller.GetRoutesForView(), _controller.CurrentRoute);

                RouteWithOutletsModel route = _controller.CurrentRoute;
                // The other-outlets list stays empty when FiltersHelper's other route is the
                // current route itself, so no outlet shows in both lists.
                RouteWithOutletsModel other = FiltersHelper.GetOtherTTRoute();
                _routeOutlets.Items.Clear();
                _otherOutlets.Items.Clear();
                if (route != null)
                {
                    _routeOutlets.Items.AddRange(route.Outlets.ToArray());
                }
                if (other != null && other != route)
                {
                    _otherOutlets.Items.AddRange(other.Outlets.ToArray());
                }
                // Copy targets are every listed route except the current one and routes with
                // RouteId 0.
                Fill(_copyTarget, _controller.GetRoutesForView().Where(r => r != route && r.RouteId != 0), null);
                foreach (Button button in _routeActions)
                {
                    button.Enabled = !_controller.CustomerHasNoRoutes;
                }
                _routeCaption.Text = route == null ? "Нет маршрута" : route.RouteName + " (ТТ: " + route.CountTt + ")";
                ShowDistance();
            }
            finally
            {
                _updating = false;
            }
            UpdateMap();
        }

        /// <summary>
        /// Runs pending window messages on the UI thread, letting the screen repaint while a caller
        /// is busy there.
        /// </summary>
        public void ProcessEvents()
        {
            Application.DoEvents();
        }

        #endregion

        /// <summary>
        /// Asks the routing service for the current route's length, or for its best order.
        /// </summary>
        private void BuildRoute(bool optimize)
        {
            if (_controller.CurrentRoute == null)
            {
                return;
            }

            // The finally block restores the cursor even when the service call throws.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Optimize asks the service for a new order with silentMode false; otherwise the
                // source route is requested. The returned RouteResult is not read here;
                // RefreshData shows whatever the controller now holds.
                if (optimize)
                {
                    _controller.GetRouteResultsFromService(_controller.CurrentRoute, true, false);
                }
                else
                {
                    _controller.GetSourceRoute(false);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            RefreshData();
        }

        /// <summary>
        /// Puts the chosen outlet into the current route at index (at the end when negative).
        /// </summary>
        private void AddSelected(int index)
        {
            // An outlet selected in the other-outlets list wins; otherwise the last outlet picked
            // on the map or in the route list is used.
            var item = _otherOutlets.SelectedItem as OutletInRoute;
            OutletModel outlet = item != null ? item.Outlet : _selectedOutlet;
            if (outlet == null || _controller.CurrentRoute == null)
            {
                return;
            }
            _controller.InsertOutletToRoute(index, outlet);
            RefreshData();
        }

        /// <summary>
        /// Copies the current route's outlets into the chosen route, over its own outlets or after them.
        /// </summary>
        private void CopyRoute()
        {
            var target = _copyTarget.SelectedItem as RouteWithOutletsModel;
            if (target == null || _controller.CurrentRoute == null)
            {
                return;
            }
            _controller.CopyRoute(_copyOverwrite.Checked, target.RouteId);
            RefreshData();
        }

        /// <summary>
        /// The current merchandiser's routes as stored in the database, with their outlets.
        /// </summary>
        private void ShowStoredRoutes()
        {
            if (_controller.CurrentM1 == null)
            {
                return;
            }
            // Opens the form modally over the host form with the current M1's id and name.
            using (var form = new StoredRoutes(_controller.CurrentM1.Id, _controller.CurrentM1.Name))
            {
                form.ShowDialog(FindForm());
            }
        }

        private void RemoveSelected()
        {
            // Only the route list's selection counts; an outlet picked on the map is not removed
            // this way.
            var item = _routeOutlets.SelectedItem as OutletInRoute;
            if (item == null)
            {
                return;
            }
            _controller.RemoveOutletFromRoute(item);
            RefreshData();
        }

        private void SelectOutlet(OutletModel outlet)
        {
            // Only records the outlet and shows its short OutletInfo; the full figures come from
            // ShowInfo.
            _selectedOutlet = outlet;
            _info.Text = outlet == null ? string.Empty : outlet.OutletInfo;
        }

        /// <summary>
        /// Shows the outlet's figures from the database.
        /// </summary>
        private void ShowInfo(OutletModel outlet)
        {
            if (outlet == null)
            {
                return;
            }
            // After GetFullInfo, FullInfoOutlet's HTML text is appended as plain text; while it is
            // null, only OutletInfo shows.
            _controller.GetFullInfo(outlet);
            _info.Text = outlet.OutletInfo + (outlet.FullInfoOutlet == null ? string.Empty : HtmlTextConverter.ToPlainText(outlet.FullInfoOutlet.FullInfo));
        }

        private void ShowDistance()
        {
            RouteWithOutletsModel route = _controller.CurrentRoute;
            // The invariant culture writes decimals with a point whatever the user's regional
            // settings.
            _distance.Text = route == null ? string.Empty : string.Format(CultureInfo.InvariantCulture, "Расстояние: {0} км, оптимальное: {1} км{2}",
                route.Distance, route.OptDistance, route.IsOptimized ? " (оптимизирован)" : string.Empty);
        }

        /// <summary>
        /// Outlets chosen by "Показать ТТ" and the visit frequency as markers; the current route as
        /// a line from the merchandiser's home through its outlets.
        /// </summary>
        private void UpdateMap()
        {
            // Both overlays are emptied first, so every call rebuilds the map from scratch;
            // without a controller the map is left empty.
            _outletsOverlay.Clear();
            _routeOverlay.Clear();
            if (_controller == null)
            {
                _map.Invalidate();
                return;
            }

            IEnumerable<M1Model> m1List = Enumerable.Empty<M1Model>();
            RouteWithOutletsModel current = _controller.CurrentRoute;
            // Chooses whose routes feed the markers: Cust takes every M1 of every cached M2, M2
            // takes the current M2's M1s, and M1 takes only the current M1. The Route display
            // starts from nothing and uses the current route below.
            switch (FiltersHelper.LastShowTT)
            {
                case ShowTTEnum.Cust:
                    m1List = _controller.M2Cache.Values.SelectMany(m2 => m2.M1List);
                    break;
                case ShowTTEnum.M2:
                    m1List = _controller.CurrentM2 == null ? m1List : _controller.CurrentM2.M1List;
                    break;
                case ShowTTEnum.M1:
                    m1List = _controller.CurrentM1 == null ? m1List : new[] { _controller.CurrentM1 };
                    break;
            }

            // Collects all outlets of all routes of the chosen M1s; an outlet in several routes is
            // kept once by Distinct below, as judged by OutletModel's equality.
            IEnumerable<OutletModel> outlets = m1List.SelectMany(m1 => m1.Routes).SelectMany(r => r.Outlets).Select(o => o.Outlet);
            if (FiltersHelper.LastShowTT == ShowTTEnum.Route && current != null)
            {
                outlets = current.Outlets.Select(o => o.Outlet);
            }

            foreach (OutletModel outlet in outlets.Distinct())
            {
                // Adds only outlets with a marker, and only those whose RecVisits equals the
                // chosen frequency unless AnyFrequency is chosen.
                if (outlet.IsMarker && (FiltersHelper.LastVisitFrequency == FiltersHelper.AnyFrequency || outlet.RecVisits == FiltersHelper.LastVisitFrequency))
                {
                    _outletsOverlay.Markers.Add(outlet.Marker);
                }
            }

            if (current != null)
            {
                var points = new List<PointLatLng>();
                // The line starts at the start marker when there is one and returns to it once at
                // least one outlet point follows. For example, a start plus three outlets with
                // markers gives five points, a closed loop; without a start marker, the three
                // points form an open line.
                if (current.IsStartMarker)
                {
                    _routeOverlay.Markers.Add(current.StartMarker);
                    points.Add(current.StartMarker.Position);
                }
                points.AddRange(current.Outlets.Where(o => o.Outlet.IsMarker).Select(o => o.Outlet.Marker.Position));
                if (current.IsStartMarker && points.Count > 1)
                {
                    points.Add(current.StartMarker.Position);
                }
                _routeOverlay.Routes.Add(new GMapRoute(points, current.RouteName));
            }

            // Refits the view to the markers on every redraw.
            _map.ZoomAndCenterMarkers(null);
            _map.Invalidate();
        }

        private void OnFilter(ComboBox combo, Action<object> change)
        {
            // Skips changes made during RefreshData, changes before SetController and a cleared
            // selection.
            if (_updating || _controller == null || combo.SelectedItem == null)
            {
                return;
            }
            change(combo.SelectedItem);
            RefreshData();
        }

        private static void Fill<T>(ComboBox combo, IEnumerable<T> items, T current)
        {
            combo.BeginUpdate();
            combo.Items.Clear();
            foreach (T item in items)
            {
                combo.Items.Add(item);
            }
            // Setting SelectedItem to an item not in the list, or to null, leaves nothing
            // selected; BeginUpdate and EndUpdate hold off repainting while the items are
            // replaced.
            combo.SelectedItem = current;
            combo.EndUpdate();
        }

        private static ComboBox NewCombo(int width)
        {
            return new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = width };
        }

        private static Button NewButton(string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Like NewButton, but also registers the button for RefreshData's enable check.
        /// </summary>
        private Button RouteAction(string text, EventHandler click)
        {
            Button button = NewButton(text, click);
            _routeActions.Add(button);
            return button;
        }

        private static void AddLabeled(FlowLayoutPanel panel, string caption, Control control)
        {
            panel.Controls.Add(new Label { Text = caption, AutoSize = true, Margin = new Padding(6, 7, 0, 0) });
            panel.Controls.Add(control);
        }

        /// <summary>
        /// Route colours 0..7 as round points, 8 as a merchandiser's home.
        /// </summary>
        private void CreateImages()
        {
            // The eight colours give image indices 0..7 in this order, and the house drawn below
            // is added last at index 8, so adding a colour here moves the house.
            Color[] colors = { Color.Red, Color.Green, Color.Blue, Color.Orange, Color.Purple, Color.Teal, Color.Brown, Color.Gray };
            _images.ImageSize = new Size(16, 16);
            foreach (Color color in colors)
            {
                var bmp = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bmp))
                using (var brush = new SolidBrush(color))
                {
                    // Draws a 12-pixel circle with a 2-pixel margin inside the 16-pixel image.
                    g.FillEllipse(brush, 2, 2, 12, 12);
                }
                _images.Images.Add(bmp);
            }

            var home = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(home))
            {
                // The roof triangle covers the top rows and the body rectangle runs from row 7 to
                // the bottom edge (7 + 9 = 16).
                g.FillPolygon(Brushes.DarkBlue, new[] { new Point(8, 0), new Point(16, 7), new Point(0, 7) });
                g.FillRectangle(Brushes.RoyalBlue, 2, 7, 12, 9);
            }
            _images.Images.Add(home);
        }
    }
}
