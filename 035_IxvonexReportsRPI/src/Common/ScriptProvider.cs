namespace Ixvonex.Reports.RPI.Common
{
    /// <summary>
    /// Provides queries for different objects
    /// </summary>
    public static class ScriptProvider
    {
        /// <summary>
        /// Country SP
        /// </summary>
        public static string RegionsCountries
        {
            get
            {
                return "dbo.spDW_RPI_CountryGetList";
            }
        }

        /// <summary>
        /// Regions SP
        /// </summary>
        public static string RegionsRegions
        {
            get
            {
                return "dbo.spDW_RPI_RegionsGetList";
            }
        }

        /// <summary>
        /// Districts SP
        /// </summary>
        public static string RegionsDistricts
        {
            get
            {
                return "dbo.spDW_RPI_DistrictsGetList";
            }
        }

        /// <summary>
        /// Cities SP
        /// </summary>
        public static string RegionsCities
        {
            get
            {
                return "dbo.spDW_RPI_CitiesGetList";
            }
        }

        /// <summary>
        /// Gets 'Cascaded Aim' SP
        /// </summary>
        public static string CascadedAims
        {
            get
            {
                return "dbo.spDW_RPI_AimGetList";
            }
        }

        /// <summary>
        /// Gets 'Cascaded Aim' update SP
        /// </summary>
        public static string CascadedAimsUpdate
        {
            get
            {
                // Update and insert share one procedure, so the procedure itself must tell a new
                // row from an existing one.
                return "dbo.spDW_RPI_AimPut";
            }
        }

        /// <summary>
        /// Gets 'Cascaded Aim' insert SP
        /// </summary>
        public static string CascadedAimsInsert
        {
            get
            {
                // Same procedure as CascadedAimsUpdate.
                return "dbo.spDW_RPI_AimPut";
            }
        }

        /// <summary>
        /// Gets 'Cascaded Aim' delete SP
        /// </summary>
        public static string CascadedAimsDelete
        {
            get
            {
                return "dbo.spDW_RPI_AimDel";
            }
        }

        /// <summary>
        /// Gets 'Cascaded Aims Crossing' SP
        /// </summary>
        public static string CascadedAimsCrossing
        {
            get
            {
                return "dbo.spDW_RPI_CrossedAimsGetList";
            }
        }

        /// <summary>
        /// Gets 'Identical Aims' SP
        /// </summary>
        public static string CascadedAimsIdentical
        {
            get
            {
                return "dbo.spDW_RPI_IdenticalAimsGetList";
            }
        }

        /// <summary>
        /// Gets 'Identical Aims' SP filtered by focused SKU
        /// </summary>
        public static string CascadedAimsFilteredByFocusedSKU
        {
            get
            {
                return "dbo.spDW_RPI_FilteredBySKUAimsGetList";
            }
        }

        /// <summary>
        /// Gets User Level sql IMPLEMENTED WITHOUT ADO AND STORED PROCEDURES!
        /// </summary>
        public static string CurrentUserLevel
        {
            get
            {
                // Plain text run as a scalar query; the level is taken from the database's login
                // name, not the Windows user.
                return @"SELECT dbo.fnDW_URM_GetUserLevel(SUSER_SNAME())";
            }
        }

        /// <summary>
        /// Gets current User Id sql IMPLEMENTED WITHOUT ADO AND STORED PROCEDURES!
        /// </summary>
        public static string CurrentUserId
        {
            get
            {
                // Returns null when the login has no row, which CurrentUserId turns into -1; more
                // than one row would give the first one the server returns.
                return @"select [User_ID] from dbo.DW_URM_User where [Login] = suser_sname()";
            }
        }

        /// <summary>
        /// Gets 'Settlements' SP
        /// </summary>
        public static string Settlements
        {
            get
            {
                return "dbo.spDW_RPI_SettlementGetList";
            }
        }

        /// <summary>
        /// Gets 'Outlet Groups' SP
        /// </summary>
        public static string OutletGroups
        {
            get
            {
                return "dbo.spDW_RPI_OutletGroupsGetList";
            }
        }

        /// <summary>
        /// Gets 'Outlet Types' SP
        /// </summary>
        public static string OutletTypes
        {
            get
            {
                return "dbo.spDW_RPI_OutletTypesGetList";
            }
        }

        /// <summary>
        /// Gets 'Outlet SubTypes' SP
        /// </summary>
        public static string OutletSubTypes
        {
            get
            {
                return "dbo.spDW_RPI_OutletSubTypesGetList";
            }
        }

        /// <summary>
        /// Gets 'KPI' SP
        /// </summary>
        public static string KPI
        {
            get
            {
                return "dbo.spDW_RPI_KPIGetList";
            }
        }

        /// <summary>
        /// Gets 'Global Lookup' SP
        /// </summary>
        public static string GlobalLookup
        {
            get
            {
                return "dbo.spDW_RPI_GlobalLookupGetList";
            }
        }

        /// <summary>
        /// Gets 'Supervisors' SP
        /// </summary>
        public static string Supervisors
        {
            get
            {
                return "dbo.spDW_RPI_SupervisorsGetList";
            }
        }
        
        /// <summary>
        /// Gets 'DSM' SP
        /// </summary>
        public static string DSM
        {
            get
            {
                return "dbo.spDW_RPI_DSMGetList";
            }
        }
        
        /// <summary>
        /// Gets 'ProductCombine' SP
        /// </summary>
        public static string ProductCombine
        {
            get
            {
                return "dbo.spDW_RPI_ProductCombineGetList";
            }
        }

        /// <summary>
        /// Gets 'Outlets with problem' SP
        /// </summary>
        public static string POC
        {
            get
            {
                return "dbo.spDW_RPI_OutletsWithProblemGetList";
            }
        }
        /// <summary>
        /// Gets 'Outlets with problem' SP for central pl
        /// </summary>
        public static string POCCentral
        {
            get
            {
                return "dbo.spDW_RPI_OutletsWithProblemCentralGetList";
            }
        }
        /// <summary>
        /// Gets 'Outlets with problem' SP for local pl
        /// </summary>
        public static string POCLocal
        {
            get
            {
                return "dbo.spDW_RPI_OutletsWithProblemLocalGetList";
            }
        }

        /// <summary>
        /// Gets Merchandisers
        /// </summary>
        public static string Merchandisers
        {
            get
            {
                // Inline SQL rather than a procedure; callers must run it as text. Rows come back
                // sorted by merchandiser name.
                return "SELECT \r\n" +
                       "                            dbo.tblMerchandisers.Merch_id,\r\n" +
                       "                            dbo.tblMerchandisers.MerchName,\r\n" +
                       "                            dbo.tblMerchandisers.Supervisor_id,\r\n" +
                       "                            dbo.tblMerchandisers.Status\r\n" +
                       "                         FROM\r\n" +
                       "                            dbo.tblMerchandisers\r\n" +
                       "                         ORDER BY\r\n" +
                       "                            dbo.tblMerchandisers.MerchName\r\n" +
                       "                                        ";
            }
        }

        /// <summary>
        /// Gets Routes
        /// </summary>
        public static string Routes
        {
            get
            {
                // No ORDER BY, so row order is whatever the server returns.
                return "SELECT \r\n" +
                       "                            dbo.tblRoutes.Route_id,\r\n" +
                       "                            dbo.tblRoutes.RouteName,\r\n" +
                       "                            dbo.tblRoutes.Merch_id,\r\n" +
                       "                            dbo.tblRoutes.City_id\r\n" +
                       "                         FROM\r\n" +
                       "                            dbo.tblRoutes\r\n" +
                       "                                        ";
            }
        }

        /// <summary>
        /// Gets unique route names
        /// </summary>
        public static string UniqueRouteNames
        {
            get
            {
                // Route_id here is a row number over distinct names, starting at 1, not a real
                // tblRoutes id; it changes when names are added or removed. The constant -1 and 0
                // columns keep the shape of Routes with extra fields for callers that expect them.
                return "SELECT \r\n" +
                       "                            ROW_NUMBER() OVER (ORDER BY rt.RouteName) as Route_id,\r\n" +
                       "                            rt.RouteName,\r\n" +
                       "                            -1 as Merch_Id,\r\n" +
                       "                            -1 as City_Id,\r\n" +
                       "                            0 as isOrdered,\r\n" +
                       "                            -1 as Status\r\n" +
                       "                        FROM\r\n" +
                       "                            (SELECT\tDISTINCT dbo.tblRoutes.RouteName FROM  dbo.tblRoutes) rt\r\n" +
                       "                                        ";
            }
        }
    }
}
