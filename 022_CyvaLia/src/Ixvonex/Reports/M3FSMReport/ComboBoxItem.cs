namespace Ixvonex.Reports.M3FSMReport
{
    /// <summary>
    /// Pairs a value with the text a combo box shows for it.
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
