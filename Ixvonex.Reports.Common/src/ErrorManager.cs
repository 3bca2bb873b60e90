using System.Windows.Forms;

namespace Ixvonex.Reports.Common
{
    /// <summary>
    /// Shows errors to the user.
    /// </summary>
    public static class ErrorManager
    {
        public static void ShowErrorBox(string message)
        {
            MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
