using System;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace SyraRix.Reports.ContractMgmt
{
    /// <summary>
    /// Static Helper class, to handle unhandled exceptions
    /// </summary>
    public static class ExceptionHandler
    {
        /// <summary>
        /// Shows exception message using XtraMessageBox 
        /// </summary>
        /// <param name="ex">
        /// variable defining thrown exception
        /// </param>
        public static void HandleException(Exception ex)
        {
            // Stays empty when nothing usable is found, so a null exception or blank messages show
            // no dialog at all.
            string strExceptionMessage = string.Empty;

            if (null != ex)
            {
                // The outer message wins; the inner one is used only when the outer is null or
                // empty, and only one level deep.
                if (!string.IsNullOrEmpty(ex.Message))
                {
                    strExceptionMessage = ex.Message;
                }
                else if (null != ex.InnerException &&
                  !String.IsNullOrEmpty(ex.InnerException.Message))
                {
                    strExceptionMessage = ex.InnerException.Message;
                }
            }

            if (!string.IsNullOrEmpty(strExceptionMessage))
            {
                // Caption is the application's product name; the Hand icon marks it as an error.
                XtraMessageBox.Show(strExceptionMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
