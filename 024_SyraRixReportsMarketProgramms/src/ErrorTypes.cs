/*
 * Error categories numbered from one, so a zero value matches no named member.
 */
namespace SyraRix.Reports.MarketProgramms
{
    public enum ErrorTypes
    {
        IncorrectDataFormat = 1,
        IncorrectPeriod = 2,
        IncorrectPeriodTranscendsActionLimits = 3,
        OlDoesntBelongToPromoGroup = 4,
        ConfilctingPeriods = 5,

    }
}
