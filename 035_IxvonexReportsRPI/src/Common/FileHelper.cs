using System;
using System.Reflection;
using System.Windows.Forms;

namespace Ixvonex.Reports.RPI.Common
{
    /// <summary>
    /// Contains helpful methods for file system
    /// </summary>
    public class FileHelper
    {
        /// <summary>
        /// Lets user to choose file 
        /// </summary>
        /// <param name="type">Type of file</param>
        /// <returns>Path to file</returns>
        public static string SelectFilePath(ExportToType type)
        {
            string path = string.Empty;
            // The dialog is never disposed here.
            SaveFileDialog dlg = new SaveFileDialog();

            dlg.Title = "Сохранить";
            // This is the assembly file path, not its folder; the dialog is left to resolve it.
            dlg.InitialDirectory = Assembly.GetExecutingAssembly().Location;
            dlg.FileName = "Report";
            // The enum name lowered becomes the extension, for example a member named Xls gives
            // "(*.xls)|*.xls", so renaming a member changes the file type offered.
            dlg.Filter = string.Format("(*.{0})|*.{0}", type.ToString().ToLower());
            dlg.FilterIndex = 1;
            dlg.OverwritePrompt = true;
            dlg.RestoreDirectory = true;
            
            // Any result other than Cancel counts as accepted; an empty string means the user
            // cancelled.
            if (dlg.ShowDialog() != DialogResult.Cancel)
            {
                path = dlg.FileName;
            }
            return path;
        }
    }
}
