namespace Ixvonex.Reports.BaseReportControl.Utility
{
    public interface IControlReadOnly
    {
        /// <summary>
        /// Settable, so implementers must switch editing on and off at runtime.
        /// </summary>
        bool ReadOnly { get; set; }
    }
}
