/*
 * Keeps one topmost wait window up across nested StartWait/StopWait pairs, using a shared static
 * call counter. Only the first StartWait builds and shows the form, and only the StopWait that
 * brings the count back to zero closes and disposes it. For example, start, start, stop leaves the
 * count at 1 with the window still shown.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Ixvonex.Reports.Common.WaitWindow
{
    /// <summary>
    /// Shows a small wait window while a report loads. Calls nest: the window stays up until every
    /// StartWait has had its StopWait.
    /// </summary>
    public static class WaitManager
    {
        private static Form _waitForm;
        private static int _waitCount;

        public static void StartWait()
        {
            // Post-increment: the first call sees 0 and builds the form, while later calls only
            // raise the count.
            if (_waitCount++ > 0)
            {
                return;
            }
            _waitForm = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ControlBox = false,
                ShowInTaskbar = false,
                TopMost = true,
                StartPosition = FormStartPosition.CenterScreen,
                Size = new Size(260, 80),
                Text = "Загрузка"
            };
            _waitForm.Controls.Add(new Label { Text = "Пожалуйста, подождите...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            _waitForm.Show();
            // Refresh paints the label now, before control returns to the caller's work.
            _waitForm.Refresh();
        }

        public static void StopWait()
        {
            // A StopWait with no matching StartWait finds the count at 0 and does nothing, so the
            // count never goes negative.
            if (_waitCount == 0 || --_waitCount > 0)
            {
                return;
            }
            _waitForm.Close();
            _waitForm.Dispose();
            _waitForm = null;
        }
    }
}
