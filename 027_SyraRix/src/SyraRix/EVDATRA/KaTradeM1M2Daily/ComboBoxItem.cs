namespace SyraRix.EVDATRA.KaTradeM1M2Daily
{
    /// <summary>
    /// Combobox item: a value and the text the list shows.
    /// </summary>
    public class ComboBoxItem
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public object Id { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Returns the text.
        /// </summary>
        /// <returns>The text.</returns>
        public override string ToString()
        {
            return this.Text;
        }
    }
}
