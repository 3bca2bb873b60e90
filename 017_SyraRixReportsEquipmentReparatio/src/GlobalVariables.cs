/*
 * Holds one static, process-wide flag for showing the search panel.
 */
namespace SyraRix.Reports.EquipmentReparation
{
    class GlobalVariables
    {
        public static bool ShowSearchPanel = false;
    }
}
