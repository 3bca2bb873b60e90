/*
 * Modal dialog that edits one connection's server, database, authentication mode and credentials.
 * The constructor fills the combos from HostConnectionSettings' server and database lists. It
 * preloads the fields from the test settings, else the active ones, else an empty
 * ConnectionSettings. Connect copies the fields into HostConnectionSettings.TestConnectionSettings
 * and runs TestConnection. The dialog closes with OK only when that returns true; otherwise it
 * shows an error message and stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SyraRix.HostApplication.Host.Models;

namespace ModularWinApp
{
    /// <summary>
    /// Edits the connection settings; Connect keeps them only when the test connection opens.
    /// </summary>
    public class ConnectionSettingsForm : XtraForm
    {
        /// <summary>
        /// These combos keep the default editable style, so a server or database missing from the
        /// lists can still be typed, and Text is what Connect reads.
        /// </summary>
        private readonly ComboBox _server = new ComboBox();
        private readonly ComboBox _database = new ComboBox();
        private readonly CheckBox _windowsAuth = new CheckBox { Text = "Windows authentication" };
        private readonly TextBox _user = new TextBox();
        private readonly TextBox _password = new TextBox { UseSystemPasswordChar = true };

        public ConnectionSettingsForm()
        {
            Text = "Connection settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(360, 210);

            _server.Items.AddRange(HostConnectionSettings.Servers.ToArray());
            _database.Items.AddRange(HostConnectionSettings.DataBases.ToArray());
            // This handler is wired before the fields are loaded below, so preloading settings
            // with Windows authentication on raises CheckedChanged and disables the user and
            // password boxes.
            _windowsAuth.CheckedChanged += (sender, e) => _user.Enabled = _password.Enabled = !_windowsAuth.Checked;

            var layout = new TableLayoutPanel { Dock = DockStyle.Top, Height = 160, ColumnCount = 2, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Each AddRow puts a caption and an editor into the two columns, so the five calls
            // make five rows: a 110-pixel label column and an editor column taking the rest.
            AddRow(layout, "Server", _server);
            AddRow(layout, "Database", _database);
            AddRow(layout, string.Empty, _windowsAuth);
            AddRow(layout, "User", _user);
            AddRow(layout, "Password", _password);

            var connect = new Button { Text = "Connect", Location = new Point(184, 172), Width = 80 };
            // Only Cancel carries a DialogResult; Connect has none, so a click leaves the dialog
            // open until ConnectClick sets OK.
            var cancel = new Button { Text = "Cancel", Location = new Point(272, 172), Width = 80, DialogResult = DialogResult.Cancel };
            connect.Click += ConnectClick;
            Controls.Add(layout);
            Controls.Add(connect);
            Controls.Add(cancel);
            AcceptButton = connect;
            CancelButton = cancel;

            ConnectionSettings settings = HostConnectionSettings.TestConnectionSettings ?? HostConnectionSettings.ActiveConnectionSettings ?? new ConnectionSettings();
            _server.Text = settings.ServerName;
            _database.Text = settings.DatabaseName;
            _windowsAuth.Checked = settings.UseWidowsAuth;
            _user.Text = settings.UserName;
            _password.Text = settings.Password;
        }

        private static void AddRow(TableLayoutPanel layout, string caption, Control editor)
        {
            editor.Dock = DockStyle.Fill;
            layout.Controls.Add(new Label { Text = caption, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft });
            layout.Controls.Add(editor);
        }

        private void ConnectClick(object sender, EventArgs e)
        {
            HostConnectionSettings.TestConnectionSettings = new ConnectionSettings
            {
                ServerName = _server.Text,
                DatabaseName = _database.Text,
                UseWidowsAuth = _windowsAuth.Checked,
                UserName = _user.Text,
                Password = _password.Text
            };

            Cursor = Cursors.WaitCursor;
            bool connected = HostConnectionSettings.TestConnection();
            Cursor = Cursors.Default;

            if (connected)
            {
                // Setting DialogResult on a modal form closes it, and ShowDialog returns OK to the
                // caller.
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(this, "Cannot connect to the database " + _database.Text + " on the server " + _server.Text + ".",
                    Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
