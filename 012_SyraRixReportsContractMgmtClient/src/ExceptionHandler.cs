/*
 * Shows an exception's message in an error dialog titled with the application's product name,
 * using the inner exception's message only when the outer one is empty.
 */
using System;
using System.Windows.Forms;

namespace SyraRix.Reports.ContractMgmtClients
{
    public static class ExceptionHandler
    {
        public static void HandleException(Exception ex)
        {
            string errorMessage = string.Empty;
            if (ex != null)
            {
                if (!string.IsNullOrEmpty(ex.Message))
                {
                    errorMessage = ex.Message;
                }
                else if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
                {
                    errorMessage = ex.InnerException.Message;
                }
            }

            // A null exception, or one without a message at either level, shows no dialog at all.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                MessageBox.Show(errorMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
