/*
 * Lists, uploads, saves to a file and deletes the documents of one activity. Upload and delete
 * reload the list, and the buttons work on the focused row. Upload and delete sit in an edit
 * panel, while saving to a file stays outside it.
 */
using System.Data;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.MarketProgramms.UserControls
{
    /// <summary>
    /// Documents (presentations) of an activity: uploaded from a file, saved to a file, deleted.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ActivityDetailsDocuments : CommonBaseControl
    {
        private readonly ActivityDetailsControl owner;
        private GridControl gridControl;
        internal GridView gridView;
        private SimpleButton buttonUpload, buttonDownload, buttonDelete;

        public ActivityDetailsDocuments(ActivityDetailsControl owner)
        {
            this.owner = owner;
            InitializeComponent();
        }

        public void LoadData()
        {
            gridControl.DataSource = DataProvider.GetFilesList(owner.ActivityId);
            WasControlLoaded = true;
        }

        internal void Upload(string fileName)
        {
            // The whole file is read into memory and stored under its name, without the folder.
            DataProvider.InsertDocument(owner.ActivityId, Path.GetFileName(fileName), File.ReadAllBytes(fileName));
            LoadData();
        }

        internal void Download(int documentId, string fileName)
        {
            // Writes the stored bytes to the chosen file, replacing any file already there.
            File.WriteAllBytes(fileName, DataProvider.GetDocument(documentId));
        }

        internal void Delete(int documentId)
        {
            DataProvider.DeleteDocument(documentId);
            LoadData();
        }

        private DataRow FocusedRow
        {
            // Null when no row is focused; both row buttons then do nothing.
            get { return gridView.GetDataRow(gridView.FocusedRowHandle); }
        }

        private void InitializeComponent()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, Padding = new Padding(4) };
            // Saving a document to a file stays open to a user who may not edit the page.
            var editPanel = new EditPanel { AutoSize = true, Margin = new Padding(0) };
            buttonUpload = new SimpleButton { Text = "Загрузить", Width = 100 };
            buttonUpload.Click += (s, e) =>
            {
                using (var dialog = new OpenFileDialog())
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            Upload(dialog.FileName);
                        }
                        catch (System.Exception ex)
                        {
                            XtraMessageBox.Show(ex.Message, Resource.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            };
            buttonDelete = new SimpleButton { Text = "Удалить", Width = 100 };
            buttonDelete.Click += (s, e) =>
            {
                if (FocusedRow != null && XtraMessageBox.Show(Resource.DeleteConfirmation, Resource.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Delete(ConvertEx.ToInt(FocusedRow["Presentation_ID"]));
                }
            };
            buttonDownload = new SimpleButton { Text = "Сохранить в файл", Width = 130 };
            buttonDownload.Click += (s, e) =>
            {
                DataRow row = FocusedRow;
                if (row == null) return;
                using (var dialog = new SaveFileDialog { FileName = ConvertEx.ToString(row["Presentation_FileName"]) })
                {
                    if (dialog.ShowDialog() == DialogResult.OK) Download(ConvertEx.ToInt(row["Presentation_ID"]), dialog.FileName);
                }
            };
            editPanel.Controls.AddRange(new Control[] { buttonUpload, buttonDelete });
            panel.Controls.AddRange(new Control[] { editPanel, buttonDownload });

            gridControl = new GridControl { Dock = DockStyle.Fill };
            gridView = new GridView(gridControl);
            gridView.OptionsBehavior.Editable = false;
            gridControl.MainView = gridView;
            Controls.Add(gridControl);
            Controls.Add(panel);
        }
    }
}
