namespace SyraRix.Reports.MarketProgramms
{
    /// <summary>
    /// A data object that a procedure may answer with an error number and message instead of
    /// failing; zero means no error.
    /// </summary>
    public class ErrorableDTO
    {
        public int ErrorCode { get; set; }
        public string ErrorDescription { get; set; }

        public bool HasError
        {
            get { return ErrorCode != 0; }
        }
    }
}
