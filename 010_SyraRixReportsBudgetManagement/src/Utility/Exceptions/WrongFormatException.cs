using System;

namespace SyraRix.Reports.BudgetManagement.Utility.Exceptions
{
    /// <summary>
    /// The imported file does not have the layout of a budget file; the message says what is wrong.
    /// </summary>
    public class WrongFormatException : Exception
    {
        public WrongFormatException(string message)
            : base(message)
        {
        }
    }
}
