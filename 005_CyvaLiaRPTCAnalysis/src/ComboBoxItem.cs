/*
 * Pairs an integer id with display text, and ToString returns only the text, so anything that
 * renders the item through ToString shows Text.
 */
using DevExpress.XtraEditors;

namespace CyvaLia.RPTCAnalysis
{
    class ComboBoxItem
    {
        int id;
        string text;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
