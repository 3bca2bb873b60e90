// Stands in for DevExpress.XtraEditors.RadioGroup: one RadioButton per item on a panel; SelectedIndex follows the checked one.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public partial class RadioGroup : Panel
    {
        private int selectedIndex = -1;

        public RadioGroup()
        {
            AutoScroll = true;
            Properties.Items.Changed += (s, e) => Rebuild();
        }

        public RepositoryItemRadioGroup Properties { get; } = new RepositoryItemRadioGroup();

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value >= 0 && value < Properties.Items.Count ? value : -1;
                for (int i = 0; i < Controls.Count; i++) ((RadioButton)Controls[i]).Checked = i == selectedIndex;
            }
        }

        private void Rebuild()
        {
            Controls.Clear();
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                int index = i;
                // Each item is a child RadioButton here, placed 22 pixels below the one before it;
                // a DevExpress RadioGroup draws its items itself.
                var button = new RadioButton { Text = Properties.Items[i].Description, Top = i * 22, Left = 4, Width = 200, Checked = i == selectedIndex };
                button.CheckedChanged += (s, e) => { if (((RadioButton)s).Checked) selectedIndex = index; };
                Controls.Add(button);
            }
        }
    }
}
