using BLToolkit.Mapping;

namespace SyraRix.Reports.MarketProgramms
{
    /// <summary>
    /// An outlet of the activity's promo group, with the on-invoice goal its items go to.
    /// </summary>
    public class PromoOutletModel
    {
        [MapField("OL_id")]
        public long OutletId { get; set; }
        public string OutletName { get; set; }
        [MapField("Aim_Id")]
        public int AimId { get; set; }

        public override string ToString()
        {
            return OutletName;
        }
    }
}
