namespace Ixvonex.Reports
{
    /// <summary>
    /// A sales channel (MM.spDW_GetChannelList).
    /// </summary>
    public class Channel
    {
        public int ID { get; set; }

        public string Name { get; set; }
    }
}
