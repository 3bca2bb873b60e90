/*
 * Form that lists a merchandiser's routes from DataProvider in a top grid. Whenever the selected
 * row changes, it reloads the bottom grid with that route's outlets. Both grids come from NewGrid
 * as read-only, single-row, full-row selectors.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SyraRix.Reports.RouteManagement.DataAccess;

namespace SyraRix.Reports.RouteManagement.View
{
    /// <summary>
    /// A merchandiser's routes as the database holds them (GetRoutes) and the outlets of the chosen
    /// one in visiting order (GetRouteOutlets).
    /// </summary>
    public class StoredRoutes : Form
    {
        private readonly DataGridView _routes = NewGrid(DockStyle.Top);
        private readonly DataGridView _outlets = NewGrid(DockStyle.Fill);

        public StoredRoutes(int merchId, string merchName)
        {
            Text = "Маршруты в БД: " + merchName;
            Size = new Size(640, 480);
            StartPosition = FormStartPosition.CenterParent;
            _routes.Height = 160;
            // The Fill grid is added before the Top grid, so docking gives the top grid its 160
            // pixels and leaves the remaining space to the outlets grid.
            Controls.Add(_outlets);
            Controls.Add(_routes);

#pragma warning disable 618
            _routes.DataSource = DataProvider.GetRoutes(merchId);
            _routes.SelectionChanged += delegate
            {
                // With no current row, or a row not bound to a DataRowView, the outlets grid is
                // cleared. A Route_id that is not a boxed long, DBNull included, makes the cast
                // throw.
                DataRowView route = _routes.CurrentRow == null ? null : _routes.CurrentRow.DataBoundItem as DataRowView;
                _outlets.DataSource = route == null ? null : DataProvider.GetRouteOutlets((long)route["Route_id"]);
            };
#pragma warning restore 618
        }

        public DataGridView Routes
        {
            get { return _routes; }
        }

        public DataGridView Outlets
        {
            get { return _outlets; }
        }

        /// <summary>
        /// Static because field initializers call it, and they cannot use instance members.
        /// </summary>
        private static DataGridView NewGrid(DockStyle dock)
        {
            return new DataGridView { Dock = dock, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false };
        }
    }
}
