using System;
using Ixvonex.Reports.DataAccess;
using Ixvonex.Reports.RPI.Common;
using Ixvonex.Reports.RPI.Configuration;

namespace Ixvonex.Reports.RPI.Authentication
{
    /// <summary>
    /// Singleton class provides some information about current user using ADO/Sql
    /// </summary>
    public sealed class AuthenticationManager
    {
        #region Private Data

        /// <summary>
        /// Written only inside the lock; volatile keeps a second thread from seeing a reference to
        /// a half-built instance between the two null checks.
        /// </summary>
        private static volatile AuthenticationManager _instance;
        private static object _syncRoot = new Object();
        
        /// <summary>
        /// int.MinValue marks "not loaded yet", so a real stored value equal to int.MinValue would
        /// be fetched again on every read.
        /// </summary>
        private int _currentUserLevel = int.MinValue;
        private int _currentUserId = int.MinValue;

        #endregion Private Data

        /// <summary>
        /// Private so the only way to get an instance is through Instance.
        /// </summary>
        private AuthenticationManager()
        {
        }

        /// <summary>
        /// Gets instance of class
        /// </summary>
        public static AuthenticationManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        // Checked again under the lock because another thread may have created the
                        // instance while this one waited for it.
                        if (_instance == null)
                        {
                            _instance = new AuthenticationManager();
                        }
                    }
                }

                return _instance;
            }
        }
        #region Public Properties

        /// <summary>
        /// Gets current user role
        /// </summary>
        public string CurrentUserRole
        {
            get
            {
                return AuthenticationSettings.UserRole;
            }
        }

        /// <summary>
        /// Gets current user level
        /// </summary>
        public int CurrentUserLevel
        {
            get
            {
                // value will be initialized only once
                if (_currentUserLevel == int.MinValue)
                {
                    // will get user level from DB
                    object userLevel = DataAccessLayer.ExecuteScalarQuery(ScriptProvider.CurrentUserLevel);
                    if (userLevel != null && userLevel != DBNull.Value)
                    {
                        _currentUserLevel = int.Parse(userLevel.ToString());
                    }
                }

                // Reached if the database returned no value or returned int.MinValue itself.
                if (_currentUserLevel == int.MinValue)
                {
                    // in case user wasn't found in database will get it from congifuration file
                    _currentUserLevel = AuthenticationSettings.UserLevel;
                }

                return _currentUserLevel;
            }
        }

        /// <summary>
        /// Gets current user id in database
        /// </summary>
        public int CurrentUserId
        {
            get
            {
                // value will be initialized only once
                if (_currentUserId == int.MinValue)
                {
                    // Only a null scalar (no matching login row) is caught, giving -1; a
                    // non-numeric value or a database error still throws to the caller.
                    try
                    {
                        _currentUserId = int.Parse(DataAccessLayer.ExecuteScalarQuery(ScriptProvider.CurrentUserId).ToString());
                    }
                    catch (NullReferenceException)
                    {
                        // -1 is cached, so a user added later is not seen until the application
                        // restarts.
                        _currentUserId = -1;
                    }
                }

                return _currentUserId;
            }
        }
        #endregion Public Properties
    }
}
