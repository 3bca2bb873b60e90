using DevExpress.LookAndFeel;
using Ixvonex.Reports.DataAccess;

namespace Ixvonex.Reports.Common
{
    /// <summary>
    /// Settings of the SV reports taken from the host: the data base connection and the skin.
    /// </summary>
    public static class SettingProvider
    {
        public static string ConnectionString
        {
            get { return DataAccessLayer.ConnectionString.ToString(); }
        }

        public static UserLookAndFeel SkinStyle
        {
            get { return UserLookAndFeel.Default; }
        }
    }
}
