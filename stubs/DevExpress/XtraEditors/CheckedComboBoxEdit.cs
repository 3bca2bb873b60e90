// Stands in for DevExpress.XtraEditors.CheckedComboBoxEdit: a read-only text of the checked items and a drop-down of check boxes.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public partial class CheckedComboBoxEdit : UserControl
    {
        private readonly TextBox text = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
        private readonly Button button = new Button { Text = "▼", Dock = DockStyle.Right, Width = 20 };
        private readonly ToolStripDropDown dropDown = new ToolStripDropDown { AutoClose = true };

        public CheckedComboBoxEdit()
        {
            Height = 21;
            Controls.Add(text);
            Controls.Add(button);
            var host = new ToolStripControlHost(Properties.List) { AutoSize = false };
            dropDown.Items.Add(host);
            button.Click += (s, e) =>
            {
                host.Size = new System.Drawing.Size(Math.Max(Width, 150), Math.Min(300, 4 + 18 * Math.Max(1, Properties.List.Items.Count)));
                dropDown.Show(this, 0, Height);
            };
            Properties.List.ItemCheck += (s, e) => BeginInvokeUpdate();
        }

        public RepositoryItemCheckedComboBoxEdit Properties { get; } = new RepositoryItemCheckedComboBoxEdit();

        public event EventHandler EditValueChanged;

        /// <summary>
        /// EditValue is read-only in this stub, whereas DevExpress lets it be set to check items.
        /// </summary>
        public object EditValue { get { return Properties.GetCheckedItems(); } }

        public void CheckAll()
        {
            for (int i = 0; i < Properties.List.Items.Count; i++) Properties.List.SetItemChecked(i, true);
            UpdateText();
        }

        /// <summary>ItemCheck comes before the check state changes, so the text follows afterwards.</summary>
        private void BeginInvokeUpdate()
        {
            if (IsHandleCreated) BeginInvoke((Action)UpdateText);
        }

        private void UpdateText()
        {
            text.Text = Properties.CheckedText();
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
