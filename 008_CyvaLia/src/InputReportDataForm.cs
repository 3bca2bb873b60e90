/*
 * Lets the user pick one campaign from the static table that AllerelUIControl.Prepare filled, so
 * Prepare must run before this form is built. Items show ActionName and carry Action_ID. The OK
 * button, the Enter key and a double-click all go through AcceptAction. It writes the id and name
 * into ReportOptions, and only then does the dialog close with OK. Cancel closes without touching
 * ReportOptions.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace CyvaLia
{
    /// <summary>
    /// The campaign dialog: lists the campaigns that AllerelUIControl.Prepare read; OK keeps the chosen one in
    /// ReportOptions, and is refused while none is chosen.
    /// </summary>
    class InputReportDataForm : XtraForm
    {
        public InputReportDataForm()
        {
            InitializeComponent();
            lstActions.DisplayMember = "ActionName";
            lstActions.ValueMember = "Action_ID";
            lstActions.DataSource = AllerelUIControl.Actions;
            // The selection is cleared after binding, because binding a non-empty table selects
            // the first row and the user must choose explicitly.
            lstActions.SelectedIndex = -1;
        }

        public string ReportName
        {
            get { return Text; }
            set { Text = value; }
        }

        public string ActionName
        {
            // This is read back from ReportOptions, so it reflects the last accepted campaign, not
            // the current highlight.
            get { return ReportOptions.ActionName; }
        }

        internal ListBox ActionList
        {
            get { return lstActions; }
        }

        /// <summary>
        /// Keeps the chosen campaign in ReportOptions; the message when none is chosen.
        /// </summary>
        internal string AcceptAction()
        {
            var row = lstActions.SelectedItem as DataRowView;
            // SelectedItem is null when nothing is highlighted or the table has no rows, and
            // ReportOptions then stays unchanged.
            if (row == null) return ALLERELConst.msgErrorActionIsNull;
            // The row values are typed as object, hence the conversions.
            ReportOptions.ActionId = Convert.ToInt32(row["Action_ID"]);
            ReportOptions.ActionName = Convert.ToString(row["ActionName"]);
            return null;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string message = AcceptAction();
            if (message == null)
                DialogResult = DialogResult.OK;
            else
                MessageBox.Show(message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #region Designer code

        private Label lblAction;
        private ListBox lstActions;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;

        private void InitializeComponent()
        {
            lblAction = new Label();
            lstActions = new ListBox();
            btnOK = new SimpleButton();
            btnCancel = new SimpleButton();
            SuspendLayout();
            lblAction.AutoSize = true;
            lblAction.Location = new System.Drawing.Point(12, 9);
            lblAction.Text = "Акция";
            lstActions.Location = new System.Drawing.Point(12, 28);
            lstActions.Size = new System.Drawing.Size(360, 160);
            lstActions.DoubleClick += btnOK_Click;
            btnOK.Location = new System.Drawing.Point(216, 198);
            btnOK.Size = new System.Drawing.Size(75, 25);
            btnOK.Text = "OK";
            btnOK.Click += btnOK_Click;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(297, 198);
            btnCancel.Size = new System.Drawing.Size(75, 25);
            btnCancel.Text = "Отмена";
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(384, 235);
            Controls.Add(lblAction);
            Controls.Add(lstActions);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
