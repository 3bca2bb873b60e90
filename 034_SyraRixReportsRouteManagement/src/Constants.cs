/*
 * Defines two distinct negative integer constants for use as ID values.
 */
namespace SyraRix.Reports.RouteManagement
{
    public class Constants
    {
        public const int CUST_ID_ALL = -1;
        public const int EMPTY_OBJECT_ID = -2;
    }
}
