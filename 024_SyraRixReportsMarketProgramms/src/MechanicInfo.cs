namespace SyraRix.Reports.MarketProgramms
{
    /// <summary>
    /// One price mechanic of an activity: a discount on a product, or a bonus product when
    /// IsBonusProduct is set.
    /// </summary>
    public class MechanicInfo
    {
        public int ID { get; set; }
        public int ProductCnID { get; set; }
        public int ConcurrentCnID { get; set; }
        public int PriceTypeID { get; set; }
        public decimal Price { get; set; }
        public decimal Overvalue { get; set; }
        public bool IsBonusProduct { get; set; }
        public int BonusProductID { get; set; }
        public decimal CorrectionVCoef { get; set; }
        public decimal MaxDiscount { get; set; }
    }
}
