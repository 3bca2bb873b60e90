namespace Ixvonex.Reports.BaseReportControl.CommonControls.Addresses
{
    /// <summary>
    /// Item of a combo box list; the control shows Text while Id carries the key.
    /// </summary>
    public class ComboBoxItem
    {
        public int Id { get; set; }
        public string Text { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
