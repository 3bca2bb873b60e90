using System;

namespace Ixvonex.Reports.RPI.DataProvider.Helpers
{
    /// <summary>
    /// Contains helpful methods for converting database values
    /// </summary>
    public static class DataConvertorHelper
    {
        /// <summary>
        /// Test value is DBNull, if so return -1
        /// </summary>
        /// <param name="value">Value to test</param>
        /// <returns>Returns -1 in case the value is DBNull, value converted to Int32 type otherwise</returns>
        public static int GetDBNullInt32Checked(object value)
        {
            if (value is DBNull)
            {
                return -1;
            }
            return Convert.ToInt32(value);
        }
    }
}
