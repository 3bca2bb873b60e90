/*
 * A modal dialog that offers every PivotSummaryType value as a radio option, preselects the one
 * passed to the constructor, and exposes the user's choice through SelectedSummaryType. The caller
 * should read SelectedSummaryType after the dialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.PivotGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace CyvaLia
{
    public class CustomSummaryType : XtraForm
    {
        private IContainer components;
        private RadioGroup rgAggList;
        private SimpleButton btnOK;

        public PivotSummaryType SelectedSummaryType
        {
            get
            {
                // Each radio item stores the enum value itself, so the selected item's Value casts
                // straight back to PivotSummaryType.
                return (PivotSummaryType)this.rgAggList.Properties.Items[this.rgAggList.SelectedIndex].Value;
            }
        }

        /// <summary>
        /// Calling the constructor with no arguments preselects Count.
        /// </summary>
        public CustomSummaryType() : this(PivotSummaryType.Count)
        {
        }

        public CustomSummaryType(PivotSummaryType tp)
        {
            this.InitializeComponent();
            // If no item matches tp, index stays 0 and the first enum value is preselected.
            int index = 0;
            RadioGroupItem item;
            foreach (PivotSummaryType type in Enum.GetValues(typeof(PivotSummaryType)))
            {
                item = new RadioGroupItem(type, type.ToString());
                this.rgAggList.Properties.Items.Add(item);
                if (type == tp)
                {
                    index = this.rgAggList.Properties.Items.IndexOf(item);
                }
            }
            this.rgAggList.SelectedIndex = index;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The form has no control box and no cancel button, so OK (or Enter, through
            // AcceptButton) is its only built-in way to close.
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.rgAggList = new RadioGroup();
            this.btnOK = new SimpleButton();
            ((ISupportInitialize)(this.rgAggList.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // rgAggList
            // 
            this.rgAggList.Location = new Point(12, 12);
            this.rgAggList.Name = "rgAggList";
            this.rgAggList.Size = new Size(141, 232);
            this.rgAggList.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(170, 13);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // CustomSummaryType
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(259, 256);
            this.ControlBox = false;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.rgAggList);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomSummaryType";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Тип агрегирования";
            ((ISupportInitialize)(this.rgAggList.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
