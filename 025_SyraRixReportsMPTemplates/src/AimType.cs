namespace SyraRix.Reports.MPTemplates
{
    /// <summary>
    /// Aim types as spDW_GetAimTypes lists them; the type decides which tree holds the aim's choice.
    /// </summary>
    public enum AimType
    {
        SKU = 1,
        KPI = 2,
        Percent = 3,
        FactorInfluence = 4,
        IPTR = 5,
        MustStock = 6,
        Questionnaire = 7
    }
}
