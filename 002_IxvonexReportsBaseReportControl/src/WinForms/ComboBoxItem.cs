namespace Ixvonex.Reports.BaseReportControl.WinForms
{
    /// <summary>
    /// Item of a combo box list: the box shows Text, Id carries the value (a key or an object).
    /// </summary>
    public class ComboBoxItem
    {
        public object Id { get; set; }

        public string Text { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
