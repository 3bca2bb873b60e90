namespace Ixvonex.Reports.allerelM1M2OnTrade
{
    /// <summary>
    /// Элемент выпадающего списка: значение и текст, который список показывает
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
