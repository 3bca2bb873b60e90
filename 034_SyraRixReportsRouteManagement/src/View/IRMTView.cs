using System.Windows.Forms;
using SyraRix.Core.Common.View;

namespace SyraRix.Reports.RouteManagement.View
{
    /// <summary>
    /// The route management screen as its controller sees it.
    /// </summary>
    public interface IRMTView : IView
    {
        /// <summary>
        /// Marker pictures; index 8 is a merchandiser's home.
        /// </summary>
        ImageList Images { get; }

        /// <summary>
        /// Shows the controller's current customer, supervisor, merchandiser and route again.
        /// </summary>
        void RefreshData();

        /// <summary>
        /// Lets the window handle pending messages during a long operation.
        /// </summary>
        void ProcessEvents();
    }
}
