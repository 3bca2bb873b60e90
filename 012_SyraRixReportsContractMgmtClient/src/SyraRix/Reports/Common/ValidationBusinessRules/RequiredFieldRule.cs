namespace SyraRix.Reports.Common.ValidationBusinessRules
{
    /// <summary>
    /// A field that must be filled: the outcome names the field when it is empty.
    /// </summary>
    public static class RequiredFieldRule
    {
        public static ValidateMetadata Validate(object value, string fieldName)
        {
            bool filled = value != null && !string.IsNullOrEmpty(value.ToString().Trim());
            return new ValidateMetadata(filled, filled ? null : fieldName);
        }
    }
}
