/*
 * Declares a delegate type that fits any method taking no arguments and returning nothing.
 */
using System.Windows.Forms;
using System.Resources;
using System.Windows.Forms.VisualStyles;


using Ixvonex.Reports.Common;
using Ixvonex.Reports.DataAccess;
using Ixvonex.Reports.DataAccess.DataEvent;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.ConfigXmlParser;
using Ixvonex.Reports.Common.Diagnostics;

namespace CyvaLia
{
    /// <summary>
    /// A combined instance runs its methods in the order they were added.
    /// </summary>
    public delegate void CloseUIdelegate();
}
