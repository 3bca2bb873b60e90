/*
 * Asks a yes/cancel question whose two lines come from resource strings. The Да button closes the
 * dialog with DialogResult.OK and Отмена closes it with Cancel.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using CyvaLia.POCMappingData.Properties;

namespace CyvaLia.POCMappingData
{
    public class RefreshCathegoriesForm : XtraForm
    {
        private IContainer components;
        private CheckedComboBoxEdit chkBoxChanel;
        private SimpleButton btnCancel;
        private SimpleButton btnYes;
        private ImageCollection imCollection;
        private Label lblQuestionPart1;
        private Label lblQuestionPart2;

        public RefreshCathegoriesForm()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the labels and gives them placeholder
            // text.
            lblQuestionPart1.Text = Resources.WnatToUpdatePOCCathPart1;
            lblQuestionPart2.Text = Resources.WnatToUpdatePOCCathPart2;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof (RefreshCathegoriesForm));
            btnCancel = new SimpleButton();
            imCollection = new ImageCollection(components);
            btnYes = new SimpleButton();
            lblQuestionPart1 = new Label();
            lblQuestionPart2 = new Label();
            ((ISupportInitialize) (imCollection)).BeginInit();
            SuspendLayout();
            // btnCancel
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.ImageIndex = 1;
            btnCancel.ImageList = imCollection;
            btnCancel.Location = new Point(351, 76);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(72, 25);
            btnCancel.TabIndex = 18;
            btnCancel.Text = "Отмена";
            // imCollection
            imCollection.ImageStream =
                ((ImageCollectionStreamer) (resources.GetObject("imCollection.ImageStream")));
            imCollection.Images.SetKeyName(0, "check_24.png");
            imCollection.Images.SetKeyName(1, "close_24.png");
            // btnYes
            btnYes.DialogResult = DialogResult.OK;
            btnYes.ImageIndex = 0;
            btnYes.ImageList = imCollection;
            btnYes.Location = new Point(270, 76);
            btnYes.Name = "btnYes";
            btnYes.Size = new Size(75, 25);
            btnYes.TabIndex = 17;
            btnYes.Text = "Да";
            // lblQuestionPart1
            lblQuestionPart1.AutoSize = true;
            lblQuestionPart1.Font = new Font("Tahoma", 9F);
            lblQuestionPart1.Location = new Point(13, 25);
            lblQuestionPart1.Name = "lblQuestionPart1";
            lblQuestionPart1.Size = new Size(29, 14);
            lblQuestionPart1.TabIndex = 19;
            lblQuestionPart1.Text = "test";
            // lblQuestionPart2
            lblQuestionPart2.AutoSize = true;
            lblQuestionPart2.Font = new Font("Tahoma", 9F);
            lblQuestionPart2.Location = new Point(13, 39);
            lblQuestionPart2.Name = "lblQuestionPart2";
            lblQuestionPart2.Size = new Size(29, 14);
            lblQuestionPart2.TabIndex = 20;
            lblQuestionPart2.Text = "test";
            // RefreshCathegoriesForm
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(435, 113);
            Controls.Add(lblQuestionPart2);
            Controls.Add(lblQuestionPart1);
            Controls.Add(btnCancel);
            Controls.Add(btnYes);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Name = "RefreshCathegoriesForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Параметры";
            ((ISupportInitialize) (imCollection)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
