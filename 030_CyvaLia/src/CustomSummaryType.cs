/*
 * Lets the user pick one PivotSummaryType from a radio list that holds every value of that enum.
 * The constructor fills the radio group and preselects the requested value. The OK button closes
 * the dialog with DialogResult.OK, and the caller then reads SelectedSummaryType. That property
 * maps the selected item back to the enum value stored in it. The control box is hidden and OK,
 * which is also the accept button, is the form's only button.
 */
using System;
using System.Windows.Forms;
using DevExpress.Data.PivotGrid;
using DevExpress.XtraEditors;

namespace CyvaLia
{
    public class CustomSummaryType : XtraForm
    {
        public PivotSummaryType SelectedSummaryType
        {
            // Reads the Value stored on the chosen item rather than converting the index, so the
            // result does not depend on the order in which items were added.
            get { return (PivotSummaryType) rgAggList.Properties.Items[rgAggList.SelectedIndex].Value; }
        }

        /// <summary>
        /// Preselects Count when no type is given.
        /// </summary>
        public CustomSummaryType()
            : this(PivotSummaryType.Count)
        {
        }

        public CustomSummaryType(PivotSummaryType tp)
        {
            InitializeComponent();
            // Stays at the first item when tp matches no enum value, for example an integer cast
            // outside the defined values.
            int selectedIndex = 0;
            foreach (PivotSummaryType type in Enum.GetValues(typeof (PivotSummaryType)))
            {
                var item = new DevExpress.XtraEditors.Controls.RadioGroupItem(type, type.ToString());
                rgAggList.Properties.Items.Add(item);
                if (type == tp)
                    selectedIndex = rgAggList.Properties.Items.IndexOf(item);
            }
            // Set after the loop, once the items exist for the index to refer to.
            rgAggList.SelectedIndex = selectedIndex;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        #region Designer code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.RadioGroup rgAggList;
        private DevExpress.XtraEditors.SimpleButton btnOK;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            rgAggList = new DevExpress.XtraEditors.RadioGroup();
            btnOK = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(rgAggList.Properties)).BeginInit();
            SuspendLayout();
            // rgAggList
            rgAggList.Location = new System.Drawing.Point(12, 12);
            rgAggList.Name = "rgAggList";
            rgAggList.Size = new System.Drawing.Size(141, 232);
            rgAggList.TabIndex = 0;
            // btnOK
            btnOK.Location = new System.Drawing.Point(170, 13);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            // CustomSummaryType
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(259, 256);
            ControlBox = false;
            Controls.Add(btnOK);
            Controls.Add(rgAggList);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CustomSummaryType";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Тип агрегирования";
            ((System.ComponentModel.ISupportInitialize)(rgAggList.Properties)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
