using SyraRix.Reports.AGNTProject.DataAccess;

namespace SyraRix.Reports.AGNTProject.Utils
{
    /// <summary>
    /// The user's access level to the tool, read once from the database (AP.GetAccessLevel).
    /// Level 0 gives no access, level 1 only viewing, level 2 and above also saving.
    /// </summary>
    public static class AccessToApp
    {
        static int? _accessLevel;

        public static int AccessLevel
        {
            get
            {
                if (_accessLevel == null)
                    _accessLevel = DataProvider.GetUserLevelAccess();
                return _accessLevel.Value;
            }
        }

        public static bool CanView
        {
            get { return AccessLevel >= 1; }
        }

        public static bool CanEdit
        {
            get { return AccessLevel >= 2; }
        }

        /// <summary>
        /// Forgets the level read, so the next use reads it again.
        /// </summary>
        public static void ResetAccess()
        {
            _accessLevel = null;
        }
    }
}
