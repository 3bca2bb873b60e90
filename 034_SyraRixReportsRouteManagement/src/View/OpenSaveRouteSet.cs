/*
 * Builds a route-set dialog in code and runs it in one of two modes, chosen by SetOptions: opening
 * a saved set or saving the current routes. Row i of the list view always shows element i of the
 * route-set list, because every change to that list is followed by FillList. CurrentIndex,
 * RouteSetId and DeleteSelected all rely on that match. AcceptChoice checks the input before
 * closing with OK, while the Retry and Cancel buttons close the dialog without any check. Deleting
 * removes the set from the database first, then from the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using SyraRix.Reports.RouteManagement.DataAccess;
using SyraRix.Reports.RouteManagement.Model.Route;
using SyraRix.Reports.RouteManagement.Properties;

namespace SyraRix.Reports.RouteManagement.View
{
    /// <summary>
    /// Dialog of the saved route sets. Open: choose a set (OK), today's routes (Retry) or delete a
    /// set. Save: name the set, choose whether it goes to SW, and save as a new set or over the
    /// chosen one.
    /// </summary>
    public class OpenSaveRouteSet : Form
    {
        private readonly ListView _list = new ListView();
        private readonly TextBox _comment = new TextBox();
        private readonly CheckBox _isLoad = new CheckBox();
        private readonly CheckBox _overwrite = new CheckBox();
        private readonly Button _ok = new Button();
        private readonly Button _today = new Button();
        private readonly Button _delete = new Button();
        private readonly Button _cancel = new Button();
        /// <summary>
        /// Never null, because the RouteSetList setter turns null into an empty list.
        /// </summary>
        private List<RouteSet> _routeSetList = new List<RouteSet>();
        /// <summary>
        /// Stays false until SetOptions is called, so the dialog starts in open mode.
        /// </summary>
        private bool _isSave;

        public OpenSaveRouteSet()
        {
            Size = new Size(620, 420);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;

            _list.View = System.Windows.Forms.View.Details;
            _list.FullRowSelect = true;
            _list.MultiSelect = false;
            _list.HideSelection = false;
            _list.Columns.Add("Дата", 130);
            _list.Columns.Add("Название", 250);
            _list.Columns.Add("Супервайзер", 140);
            _list.Columns.Add("SW", 50);
            _list.SetBounds(10, 10, 585, 250);
            // A double click opens a set only in open mode; in save mode it just selects the row.
            _list.DoubleClick += delegate { if (!_isSave) AcceptChoice(); };

            var commentLabel = new Label { Text = "Название:", AutoSize = true, Location = new Point(10, 273) };
            _comment.SetBounds(90, 270, 505, 22);
            _isLoad.SetBounds(90, 298, 250, 22);
            _isLoad.Text = "Загрузить в SW";
            _overwrite.SetBounds(340, 298, 255, 22);
            _overwrite.Text = "Заменить выбранный набор";

            _ok.SetBounds(10, 340, 110, 28);
            _ok.Click += delegate { AcceptChoice(); };
            _today.SetBounds(130, 340, 170, 28);
            _today.Text = "Текущие маршруты";
            // A button's DialogResult closes a modal form with Retry directly, skipping the checks
            // in AcceptChoice.
            _today.DialogResult = DialogResult.Retry;
            _delete.SetBounds(310, 340, 110, 28);
            _delete.Text = "Удалить";
            _delete.Click += delegate { DeleteSelected(); };
            _cancel.SetBounds(485, 340, 110, 28);
            _cancel.Text = "Отмена";
            _cancel.DialogResult = DialogResult.Cancel;
            // Escape triggers the Cancel button.
            CancelButton = _cancel;

            Controls.AddRange(new Control[] { _list, commentLabel, _comment, _isLoad, _overwrite, _ok, _today, _delete, _cancel });
        }

        /// <summary>
        /// The controller shows the dialog without an owner: it is centred on the host's window.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // With no owner, the host is the last visible open form other than this one. If there
            // is none, the CenterParent start position is kept.
            Form host = Owner ?? Application.OpenForms.Cast<Form>().LastOrDefault(f => f != this && f.Visible);
            if (host != null)
            {
                StartPosition = FormStartPosition.Manual;
                // For a host at Left 100 and Width 1000, the 620-wide dialog gets Left = 100 +
                // (1000 - 620) / 2 = 290.
                Location = new Point(host.Left + (host.Width - Width) / 2, host.Top + (host.Height - Height) / 2);
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// Saved sets of the supervisor, newest first as the database gives them.
        /// </summary>
        public List<RouteSet> RouteSetList
        {
            get
            {
                return _routeSetList;
            }

            set
            {
                // The list is rebuilt right away so its rows match the new list's indices.
                _routeSetList = value ?? new List<RouteSet>();
                FillList();
            }
        }

        public string Comment
        {
            // The text is trimmed, so a name made only of spaces counts as empty in AcceptChoice.
            get { return _comment.Text.Trim(); }
            set { _comment.Text = value; }
        }

        public bool IsLoad
        {
            get { return _isLoad.Checked; }
            set { _isLoad.Checked = value; }
        }

        /// <summary>
        /// The set to save over; 0 saves a new set.
        /// </summary>
        public int RouteSetId
        {
            // Gives 0 in open mode, when overwrite is unchecked, or when no row is selected.
            get { return _isSave && _overwrite.Checked && CurrentIndex >= 0 ? _routeSetList[CurrentIndex].RouteSetId : 0; }
        }

        /// <summary>
        /// Index of the chosen set in RouteSetList; -1 when none is chosen.
        /// </summary>
        public int CurrentIndex
        {
            // MultiSelect is off, so at most one index can be selected.
            get { return _list.SelectedIndices.Count == 0 ? -1 : _list.SelectedIndices[0]; }
            set
            {
                _list.SelectedIndices.Clear();
                // An out-of-range value such as -1 leaves nothing selected.
                if (value >= 0 && value < _list.Items.Count)
                {
                    _list.Items[value].Selected = true;
                }
            }
        }

        /// <summary>
        /// isSave: the dialog saves the current routes of supervisor svId, otherwise it opens a set.
        /// Loading into SW is offered only while the supervisor's SW save flag is on.
        /// </summary>
        public void SetOptions(bool isSave, int svId)
        {
            _isSave = isSave;
            Text = (isSave ? "Сохранить маршруты" : "Открыть маршруты") + " - " + Resources.StrMsgBoxTitleRouteManagement;
            _ok.Text = isSave ? "Сохранить" : "Открыть";
            // In open mode the name box is disabled and the save-only check boxes are hidden; the
            // Today and Delete buttons are shown only in open mode.
            _comment.Enabled = _overwrite.Visible = _isLoad.Visible = isSave;
            _today.Visible = _delete.Visible = !isSave;
            if (isSave)
            {
                _comment.Text = "Маршруты на " + DateTime.Today.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
                // Each time the dialog is set to save mode, the load check box starts unchecked
                // and can be ticked only if the supervisor's SW flag is on.
                _isLoad.Enabled = DataProvider.GetSaveSWStatus(svId);
                _isLoad.Checked = false;
            }
        }

        /// <summary>
        /// A set is saved only under a name; overwriting and opening need a chosen set.
        /// </summary>
        public bool AcceptChoice()
        {
            // The name is checked before the selection, so a nameless save shows the name warning
            // first.
            if (_isSave && Comment.Length == 0)
            {
                MessageBox.Show(this, "Укажите название набора маршрутов.", Resources.StrMsgBoxTitleRouteManagement, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _comment.Focus();
                return false;
            }

            // Opening always needs a selected set; saving needs one only when overwriting.
            if ((!_isSave || _overwrite.Checked) && CurrentIndex < 0)
            {
                MessageBox.Show(this, "Выберите набор маршрутов в списке.", Resources.StrMsgBoxTitleRouteManagement, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
            return true;
        }

        private void DeleteSelected()
        {
            int index = CurrentIndex;
            if (index < 0)
            {
                return;
            }

            RouteSet routeSet = _routeSetList[index];
            if (MessageBox.Show(this, "Удалить набор \"" + routeSet.Comment + "\"?", Resources.StrMsgBoxTitleRouteManagement, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }

            // The database delete runs first; if it throws, the list and its rows stay as they
            // were. Otherwise the same index is removed from the list and the rows are rebuilt,
            // keeping them aligned.
            DataProvider.DeleteRouteSet(routeSet.RouteSetId);
            _routeSetList.RemoveAt(index);
            FillList();
        }

        private void FillList()
        {
            _list.Items.Clear();
            foreach (RouteSet routeSet in _routeSetList)
            {
                // The invariant culture keeps the day.month.year hour:minute layout the same on
                // every machine.
                var item = new ListViewItem(routeSet.RouteSetDate.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture));
                item.SubItems.Add(routeSet.Comment);
                item.SubItems.Add(routeSet.SupervisorName);
                // Shows in the SW column whether the set was saved with loading into SW.
                item.SubItems.Add(routeSet.IsLoad ? "да" : "нет");
                _list.Items.Add(item);
            }
        }
    }
}
