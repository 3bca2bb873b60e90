/*
 * Two callback signatures that check one invoice model, returning a model list or a bool.
 */
namespace SyraRix.Reports.MarketProgramms.Utility
{
    using System.Collections.Generic;

    public delegate List<OnInvoiceModel> ValidatePromoGroup(OnInvoiceModel model);

    public delegate bool ValidateRow(OnInvoiceModel model);
}
