namespace SyraRix.Reports
{
    /// <summary>
    /// Outcome of a tab's validation: whether its data may be saved, and the message telling what is wrong.
    /// </summary>
    public class ValidateMetadata
    {
        public ValidateMetadata(bool isCorrect, string message)
        {
            IsCorrect = isCorrect;
            Message = message;
        }

        public bool IsCorrect { get; private set; }

        public string Message { get; private set; }
    }
}
