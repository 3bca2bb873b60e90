/*
 * Gives the user settings that authentication falls back on: the role is always the fixed default,
 * while the level comes from the first app setting whose key contains "userId", else the default
 * of 2.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;

namespace Ixvonex.Reports.RPI.Configuration
{
    /// <summary>
    /// Class provides some users related settings
    /// </summary>
    public sealed class AuthenticationSettings
    {
        #region Static Data
        /// <summary>
        /// Returned only when no app setting key matches.
        /// </summary>
        private static int defaultUserLevel = 2;
        private static string defaultUserRole = "PRICING_DIRECTOR";
        #endregion Static Data

        #region Public Properties

        /// <summary>
        /// Gets user role
        /// </summary>
        public static string UserRole
        {
            get
            {
                string role = defaultUserRole;
                return role;
            }
        }

        /// <summary>
        /// Gets user level
        /// </summary>
        public static int UserLevel
        {
            get
            {
                NameValueCollection settings = ConfigurationManager.AppSettings;
                // Keys are matched by case-sensitive substring in collection order, so the first
                // match wins; its value must parse as an int or int.Parse throws.
                foreach (string setting in settings.AllKeys)
                {
                    if (setting.Contains("userId"))
                    {
                        return int.Parse(settings[setting]);
                    }                    
                }
                return defaultUserLevel;
            }
        }
        #endregion Public Properties
    }
}
