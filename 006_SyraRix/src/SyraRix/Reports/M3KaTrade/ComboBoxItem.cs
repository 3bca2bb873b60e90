/*
 * Pairs an arbitrary Id object with display Text, so a list control that shows each entry through
 * ToString displays the text while the caller keeps the id.
 */
using System.Windows.Forms;
using Ixvonex.Reports.BaseReportControl.CommonFunctionality;
using Ixvonex.Reports.ConfigXmlParser.Model;
using SyraRix.Reports.M3KaTrade.DataProvider;
using Ixvonex.Reports.BaseReportControl.Utility;
using DevExpress.XtraEditors.Controls;

namespace SyraRix.Reports.M3KaTrade
{
    class ComboBoxItem
    {
        private object _id;
        private string _text;

        public object Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// Returns Text as is, so an item whose Text was never set shows as null.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
