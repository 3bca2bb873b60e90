/*
 * Defines LINQ to SQL entities for activity types and their links to merchandisers, two plain row
 * classes, and two report providers that load rows from stored procedures. In the entities, each
 * property setter raises PropertyChanging before a real change and PropertyChanged after it, and
 * the association setters and collection callbacks keep both ends of a link and its foreign key in
 * step. Each provider opens a connection and passes a date range, the merchandiser count and an ID
 * list built by GetMerchandiserIDs. It copies every reader row into the data set table named by
 * ReportName and returns that data set's typed ReportEntries table. String columns go through
 * per-call dictionaries via AddStringValue before being stored.
 */
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System;
namespace Ixvonex.Reports
{
    namespace ModelDataProvider.Entities
    {
        /// <summary>
        /// Link entity for the tblSyncStatusActTypesLinks table, keyed by the pair of merchandiser
        /// ID and activity type ID, with references to both parents.
        /// </summary>
        [Table(Name = "dbo.tblSyncStatusActTypesLinks")]
        public class MerchandiserActivityType : INotifyPropertyChanging, INotifyPropertyChanged
        {
            /// <summary>
            /// One shared instance carries an empty property name, so PropertyChanging listeners
            /// learn that the entity is about to change but not which property.
            /// </summary>
            private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

            /// <summary>
            /// Together with _ActivityTypeID this forms the composite primary key, so a given
            /// merchandiser and activity type pair can map to only one row.
            /// </summary>
            private int _MerchandiserID;
            private int _ActivityTypeID;
            private byte _Status;
            private System.DateTime _DLM;
            /// <summary>
            /// Lazily resolved references to the parent rows; their HasLoadedOrAssignedValue flag
            /// is what lets the association setters tell "never set" apart from "set to null".
            /// </summary>
            private EntityRef<Merchandisers> _Merchandisers;
            private EntityRef<ActivityType> _ActivityType;

            public MerchandiserActivityType()
            {
                this._Merchandisers = default(EntityRef<Merchandisers>);
                this._ActivityType = default(EntityRef<ActivityType>);
            }

            /// <summary>
            /// The database column is Merch_id while the property is MerchandiserID; Storage points
            /// LINQ to SQL at the field, so materialization bypasses the setter and raises no
            /// events.
            /// </summary>
            [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "Merch_id", Storage = "_MerchandiserID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
            public int MerchandiserID
            {
                get
                {
                    return this._MerchandiserID;
                }
                set
                {
                    // Assigning the current value again is a no-op, so no change events fire and
                    // the entity is not marked dirty for nothing.
                    if ((this._MerchandiserID != value))
                    {
                        // Changing must come before the field write so change tracking can capture
                        // the original state before it is overwritten.
                        this.SendPropertyChanging();
                        this._MerchandiserID = value;
                        this.SendPropertyChanged("MerchandiserID");
                    }
                }
            }

            [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "ActivityType", Storage = "_ActivityTypeID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
            public int ActivityTypeID
            {
                get
                {
                    return this._ActivityTypeID;
                }
                set
                {
                    if ((this._ActivityTypeID != value))
                    {
                        this.SendPropertyChanging();
                        this._ActivityTypeID = value;
                        this.SendPropertyChanged("ActivityTypeID");
                    }
                }
            }

            [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Status", DbType = "TinyInt NOT NULL")]
            public byte Status
            {
                get
                {
                    return this._Status;
                }
                set
                {
                    if ((this._Status != value))
                    {
                        this.SendPropertyChanging();
                        this._Status = value;
                        this.SendPropertyChanged("Status");
                    }
                }
            }

            [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DLM", DbType = "DateTime NOT NULL")]
            public System.DateTime DLM
            {
                get
                {
                    return this._DLM;
                }
                set
                {
                    if ((this._DLM != value))
                    {
                        this.SendPropertyChanging();
                        this._DLM = value;
                        this.SendPropertyChanged("DLM");
                    }
                }
            }

            /// <summary>
            /// Foreign key association on MerchandiserID to the parent's ID; setting it also moves
            /// this link between the parents' tblSyncStatusActTypesLinks collections.
            /// </summary>
            [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Merchandisers_MerchandiserActivityType", Storage = "_Merchandisers", ThisKey = "MerchandiserID", OtherKey = "ID", IsForeignKey = true)]
            public Merchandisers Merchandisers
            {
                get
                {
                    return this._Merchandisers.Entity;
                }
                set
                {
                    Merchandisers previousValue = this._Merchandisers.Entity;
                    // The HasLoadedOrAssignedValue test lets a first assignment of null still run
                    // and record the reference as assigned, even though previousValue is already
                    // null.
                    if (((previousValue != value) || (this._Merchandisers.HasLoadedOrAssignedValue == false)))
                    {
                        this.SendPropertyChanging();
                        if ((previousValue != null))
                        {
                            // The reference is cleared before removing from the old parent's
                            // collection, so if that removal calls back into this setter,
                            // previousValue is null, the value is null, the reference counts as
                            // assigned, and the nested call ends at once.
                            this._Merchandisers.Entity = null;
                            previousValue.tblSyncStatusActTypesLinks.Remove(this);
                        }
                        this._Merchandisers.Entity = value;
                        if ((value != null))
                        {
                            // Adding to the new parent's collection happens after the reference is
                            // stored, so a callback that sets this property to the same parent
                            // finds previousValue equal to value and does nothing.
                            value.tblSyncStatusActTypesLinks.Add(this);
                            // The key field is copied from the parent and written directly, so it
                            // changes without separate MerchandiserID events; for example, a
                            // parent with ID 42 sets _MerchandiserID to 42.
                            this._MerchandiserID = value.ID;
                        }
                        else
                        {
                            // Detaching from the parent resets the key field to 0 rather than
                            // keeping the old merchandiser's ID.
                            this._MerchandiserID = default(int);
                        }
                        this.SendPropertyChanged("Merchandisers");
                    }
                }
            }

            /// <summary>
            /// Foreign key association from this link's ActivityTypeID to the parent ActivityType's
            /// ActivityTypeID; it pairs with ActivityType.MerchandiserActivityTypes.
            /// </summary>
            [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "ActivityType_MerchandiserActivityType", Storage = "_ActivityType", ThisKey = "ActivityTypeID", OtherKey = "ActivityTypeID", IsForeignKey = true)]
            public ActivityType ActivityType
            {
                get
                {
                    return this._ActivityType.Entity;
                }
                set
                {
                    ActivityType previousValue = this._ActivityType.Entity;
                    // As in the Merchandisers setter, the check lets a first null assignment
                    // through while blocking the repeat calls that the parent's collection
                    // callbacks make.
                    if (((previousValue != value) || (this._ActivityType.HasLoadedOrAssignedValue == false)))
                    {
                        this.SendPropertyChanging();
                        if ((previousValue != null))
                        {
                            // Clearing first matters here: Remove on the parent's EntitySet runs
                            // detach_MerchandiserActivityTypes, which sets this property to null,
                            // and with previousValue already null that nested call changes
                            // nothing.
                            this._ActivityType.Entity = null;
                            previousValue.MerchandiserActivityTypes.Remove(this);
                        }
                        this._ActivityType.Entity = value;
                        if ((value != null))
                        {
                            // Add runs the parent's attach_MerchandiserActivityTypes, which
                            // assigns this same parent back; since the reference already holds it,
                            // that nested call is a no-op.
                            value.MerchandiserActivityTypes.Add(this);
                            // The key is taken from the parent, so an ActivityType with
                            // ActivityTypeID 7 leaves this link with _ActivityTypeID 7.
                            this._ActivityTypeID = value.ActivityTypeID;
                        }
                        else
                        {
                            // Without a parent, the key drops to 0, the int default.
                            this._ActivityTypeID = default(int);
                        }
                        this.SendPropertyChanged("ActivityType");
                    }
                }
            }

            public event PropertyChangingEventHandler PropertyChanging;

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Virtual so a subclass can add to or replace how changes are announced; every setter
            /// calls it before writing.
            /// </summary>
            protected virtual void SendPropertyChanging()
            {
                if ((this.PropertyChanging != null))
                {
                    // Every call passes the same shared args with an empty name, whichever
                    // property is changing.
                    this.PropertyChanging(this, emptyChangingEventArgs);
                }
            }

            /// <summary>
            /// Called after the field is written, with the property's own name, so bound listeners
            /// can refresh just that property.
            /// </summary>
            protected virtual void SendPropertyChanged(String propertyName)
            {
                if ((this.PropertyChanged != null))
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        /// <summary>
        /// Entity for dbo.tblActivityTypes, holding an activity type's name, status and
        /// last-modified time, plus the collection of link rows that point to it.
        /// </summary>
        [Table(Name = "dbo.tblActivityTypes")]
        public class ActivityType : INotifyPropertyChanging, INotifyPropertyChanged
        {
            private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

            private int _ActivityTypeID;
            private string _Name;
            private byte _Status;
            private System.DateTime _DLM;
            /// <summary>
            /// Child side of the ActivityType_MerchandiserActivityType association; the EntitySet
            /// calls back into this class whenever a link is added or removed.
            /// </summary>
            private EntitySet<MerchandiserActivityType> _MerchandiserActivityTypes;

            public ActivityType()
            {
                // Wiring the attach and detach callbacks here means that any add to or remove from
                // the collection also updates the link's ActivityType reference and key, keeping
                // both sides consistent.
                this._MerchandiserActivityTypes = new EntitySet<MerchandiserActivityType>(new Action<MerchandiserActivityType>(this.attach_MerchandiserActivityTypes), new Action<MerchandiserActivityType>(this.detach_MerchandiserActivityTypes));
            }

            /// <summary>
            /// The property maps to a column named ActivityType; it is the key that
            /// MerchandiserActivityType.ActivityTypeID refers to.
            /// </summary>
            [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "ActivityType", Storage = "_ActivityTypeID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
            public int ActivityTypeID
            {
                get
                {
                    return this._ActivityTypeID;
                }
                set
                {
                    if ((this._ActivityTypeID != value))
                    {
                        this.SendPropertyChanging();
                        this._ActivityTypeID = value;
                        this.SendPropertyChanged("ActivityTypeID");
                    }
                }
            }

            /// <summary>
            /// The property Name is stored in the ActivityTypeName column; CanBeNull false tells
            /// LINQ to SQL the column never holds null.
            /// </summary>
            [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "ActivityTypeName", Storage = "_Name", DbType = "VarChar(50) NOT NULL", CanBeNull = false)]
            public string Name
            {
                get
                {
                    return this._Name;
                }
                set
                {
                    // String inequality here compares by value, so assigning an equal string held
                    // in a different instance raises no events.
                    if ((this._Name != value))
                    {
                        this.SendPropertyChanging();
                        this._Name = value;
                        this.SendPropertyChanged("Name");
                    }
                }
            }

            [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Status", DbType = "TinyInt NOT NULL")]
            public byte Status
            {
                get
                {
                    return this._Status;
                }
                set
                {
                    if ((this._Status != value))
                    {
                        this.SendPropertyChanging();
                        this._Status = value;
                        this.SendPropertyChanged("Status");
                    }
                }
            }

            [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DLM", DbType = "DateTime NOT NULL")]
            public System.DateTime DLM
            {
                get
                {
                    return this._DLM;
                }
                set
                {
                    if ((this._DLM != value))
                    {
                        this.SendPropertyChanging();
                        this._DLM = value;
                        this.SendPropertyChanged("DLM");
                    }
                }
            }

            /// <summary>
            /// No IsForeignKey here, so this is the one-to-many side, matched on ActivityTypeID at
            /// both ends.
            /// </summary>
            [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "ActivityType_MerchandiserActivityType", Storage = "_MerchandiserActivityTypes", ThisKey = "ActivityTypeID", OtherKey = "ActivityTypeID")]
            public EntitySet<MerchandiserActivityType> MerchandiserActivityTypes
            {
                get
                {
                    return this._MerchandiserActivityTypes;
                }
                set
                {
                    // Assign replaces the collection's contents with the given items rather than
                    // swapping the EntitySet, so the attach and detach callbacks run for the items
                    // that move.
                    this._MerchandiserActivityTypes.Assign(value);
                }
            }

            public event PropertyChangingEventHandler PropertyChanging;

            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void SendPropertyChanging()
            {
                if ((this.PropertyChanging != null))
                {
                    this.PropertyChanging(this, emptyChangingEventArgs);
                }
            }

            protected virtual void SendPropertyChanged(String propertyName)
            {
                if ((this.PropertyChanged != null))
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// Runs when a link is added to MerchandiserActivityTypes; setting entity.ActivityType
            /// to this sets the link's key and, through its setter, a nested Add on this collection
            /// that finds the reference already set.
            /// </summary>
            private void attach_MerchandiserActivityTypes(MerchandiserActivityType entity)
            {
                this.SendPropertyChanging();
                entity.ActivityType = this;
            }

            /// <summary>
            /// Runs when a link is removed; setting its ActivityType to null resets the link's
            /// ActivityTypeID to 0.
            /// </summary>
            private void detach_MerchandiserActivityTypes(MerchandiserActivityType entity)
            {
                this.SendPropertyChanging();
                entity.ActivityType = null;
            }
        }

        /// <summary>
        /// Plain holder for a merchandiser row with column attributes but no change notification;
        /// its setters only store a value that differs.
        /// </summary>
        public class Merchandiser
        {
            private int _Merch_id;

            private string _MerchName;

            private int _ActivityType;

            private int _Supervisor_ID;

            public Merchandiser()
            {
            }

            /// <summary>
            /// No IsPrimaryKey or Table attribute is given, so this class does not itself define a
            /// key or a table.
            /// </summary>
            [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Merch_id", DbType = "Int NOT NULL")]
            public int Merch_id
            {
                get
                {
                    return this._Merch_id;
                }
                set
                {
                    if ((this._Merch_id != value))
                    {
                        this._Merch_id = value;
                    }
                }
            }

            [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_MerchName", DbType = "VarChar(50) NOT NULL", CanBeNull = false)]
            public string MerchName
            {
                get
                {
                    return this._MerchName;
                }
                set
                {
                    if ((this._MerchName != value))
                    {
                        this._MerchName = value;
                    }
                }
            }

            /// <summary>
            /// Here ActivityType is just an int column value, not a reference to the ActivityType
            /// entity.
            /// </summary>
            [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ActivityType", DbType = "Int NOT NULL")]
            public int ActivityType
            {
                get
                {
                    return this._ActivityType;
                }
                set
                {
                    if ((this._ActivityType != value))
                    {
                        this._ActivityType = value;
                    }
                }
            }

            [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Supervisor_ID", DbType = "Int NOT NULL")]
            public int Supervisor_ID
            {
                get
                {
                    return this._Supervisor_ID;
                }
                set
                {
                    if ((this._Supervisor_ID != value))
                    {
                        this._Supervisor_ID = value;
                    }
                }
            }
        }

        /// <summary>
        /// Plain holder for a supervisor's name and ID; like Merchandiser, it raises no change
        /// events.
        /// </summary>
        public class Supervisor
        {
            private string _Supervisor_name;

            private int _Supervisor_ID;

            public Supervisor()
            {
            }

            [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Supervisor_name", DbType = "VarChar(50) NOT NULL", CanBeNull = false)]
            public string Supervisor_name
            {
                get
                {
                    return this._Supervisor_name;
                }
                set
                {
                    if ((this._Supervisor_name != value))
                    {
                        this._Supervisor_name = value;
                    }
                }
            }

            [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Supervisor_ID", DbType = "Int NOT NULL")]
            public int Supervisor_ID
            {
                get
                {
                    return this._Supervisor_ID;
                }
                set
                {
                    if ((this._Supervisor_ID != value))
                    {
                        this._Supervisor_ID = value;
                    }
                }
            }
        }
    } //Namespace close brace for ModelDataProvider.Entities

    namespace DataProvider.Providers
    {
        /// <summary>
        /// This class is a data provider of Coverage Analysis report.
        /// </summary>
        public class CoverageAnalysisDataProvider : DataProviderBase
        {
            /// <summary>
            /// The name of the report in the database.
            /// </summary>
            public override string ReportName
            {
                get
                {
                    // This name selects the data set table that is filled, becomes both the source
                    // and target table name in GetMapping, and is included in the error message.
                    return "CoverageAnalysis";
                }
            }

            /// <summary>
            /// Gets the Coverage Analysis report data using specified parameters.
            /// </summary>
            public Ixvonex.Reports.DataProvider.Entities.CoverageAnalysisDataSet.ReportEntriesDataTable GetReportData
                (DateTime startDate, DateTime endDate,
                List<Ixvonex.Reports.ModelDataProvider.Entities.Merchandiser> merchList)
            {
                // A typed data set is created per call; it is disposed only on
                // OutOfMemoryException, and on success its ReportEntries table is returned.
                Ixvonex.Reports.DataProvider.Entities.CoverageAnalysisDataSet dataSet =
                        new Ixvonex.Reports.DataProvider.Entities.CoverageAnalysisDataSet();

                try
                {
                    // The using block closes the connection on every exit path, including the
                    // exceptions that the catch blocks below rethrow.
                    using (SqlConnection connection = new SqlConnection(
                        Ixvonex.Reports.DataAccess.DataAccessLayer.ConnectionString.ToString()))
                    {
                        connection.Open();

                        // The command is not disposed here and relies on the connection closing;
                        // its reader is disposed by the inner using.
                        SqlCommand command = new SqlCommand("spDW_SV_CoverageAnalysis", connection);
                        command.CommandType = CommandType.StoredProcedure;
                        // CommandTimeout is in seconds, so 3000 allows the procedure up to 50
                        // minutes before the call fails with a timeout.
                        command.CommandTimeout = 3000;

                        //Sets up the parameters for the SP.
                        command.Parameters.Add("@lowerDate", SqlDbType.DateTime);
                        command.Parameters["@lowerDate"].Value = startDate;

                        command.Parameters.Add("@upperDate", SqlDbType.DateTime);
                        command.Parameters["@upperDate"].Value = endDate;

                        command.Parameters.Add("@merchandisersCnt", SqlDbType.Int);
                        // A null merchList throws NullReferenceException here; since that is a
                        // SystemException, the caller receives it rewrapped as a report building
                        // error.
                        command.Parameters["@merchandisersCnt"].Value = merchList.Count;

                        command.Parameters.Add("@merchandisersIDs", SqlDbType.VarChar);
                        // The procedure receives both the count and the ID text built by
                        // GetMerchandiserIDs, so the two must describe the same list.
                        command.Parameters["@merchandisersIDs"].Value = GetMerchandiserIDs(merchList);

                        command.Parameters.Add("@supervisorId", SqlDbType.Int);
                        // DBNull.Value sends SQL NULL for the supervisor filter instead of
                        // omitting the parameter.
                        command.Parameters["@supervisorId"].Value = DBNull.Value;

                        // Each string column has its own dictionary, created per call, and the
                        // value that AddStringValue returns from it is what gets stored in the
                        // row.
                        Dictionary<string, string> supervisorsCache = new Dictionary<string, string>();
                        Dictionary<string, string> merchandisersCache = new Dictionary<string, string>();
                        Dictionary<string, string> typesCache = new Dictionary<string, string>();
                        Dictionary<string, string> subTypesCache = new Dictionary<string, string>();
                        Dictionary<string, string> outletNamesCache = new Dictionary<string, string>();
                        Dictionary<string, string> dAddressesCache = new Dictionary<string, string>();
                        Dictionary<string, string> codesCache = new Dictionary<string, string>();
                        Dictionary<string, string> prgrNamesCache = new Dictionary<string, string>();
                        Dictionary<string, string> ptyprNamesCache = new Dictionary<string, string>();
                        Dictionary<string, string> unitNamesCache = new Dictionary<string, string>();
                        Dictionary<string, string> packTypesCache = new Dictionary<string, string>();
                        Dictionary<string, string> prCnNamesCache = new Dictionary<string, string>();
                        Dictionary<string, string> proximityCache = new Dictionary<string, string>();

                        // The reader is disposed by the using block, and its rows are read forward
                        // only, one at a time.
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            // Rows are filled into the table looked up by ReportName; they show up
                            // in the returned ReportEntries only if the data set gives that table
                            // this name.
                            System.Data.DataTable table = dataSet.Tables[ReportName];
                            // Setting MinimumCapacity presizes the table's row storage for 100000
                            // rows, so large results need fewer reallocations during the read
                            // loop.
                            table.MinimumCapacity = 100000;
                            //Populates the DataSet.
                            while (reader.Read())
                            {
                                DataRow row = table.NewRow();

                                // Ordinals are fixed positions in the procedure's result set, and
                                // the inline names record the expected column; reordering the
                                // procedure's output breaks this mapping.
                                row["SupervisorNameColumn"] = supervisorsCache.AddStringValue(reader.GetString(0/*Supervisor_name*/));
                                row["MerchandiserNameColumn"] = merchandisersCache.AddStringValue(reader.GetString(1/*MerchName*/));
                                // Columns guarded by IsDBNull leave the row's cell at the column
                                // default when the source is NULL; unguarded columns such as 0, 1
                                // and 6 throw if NULL arrives.
                                if (!reader.IsDBNull(2))
                                    row["OutletVisitedNumberColumn"] = reader.GetInt64(2/*OL_Visited*/);
                                if (!reader.IsDBNull(3))
                                    row["OutletActiveNumberColumn"] = reader.GetInt64(3/*OL_IsActive*/);
                                if (!reader.IsDBNull(4))
                                    row["OutletHasRemainsColumn"] = reader.GetInt64(4/*OL_HasRemains*/);
                                if (!reader.IsDBNull(5))
                                    row["OLScheduleColumn"] = reader.GetInt64(5/*OLSchedule*/);
                                // GetInt64 needs a bigint source column; SqlDataReader does not
                                // widen an int, so a type change in the procedure throws
                                // InvalidCastException, which the catch rewraps.
                                row["OutletIDColumn"] = reader.GetInt64(6/*OL_id*/);
                                row["OutletExternalCodeColumn"] = codesCache.AddStringValue(reader.GetString(7/*OL_Code*/));
                                row["OutletTypeColumn"] = typesCache.AddStringValue(reader.GetString(8/*OLtype_name*/));
                                row["OutletSubTypeColumn"] = subTypesCache.AddStringValue(reader.GetString(9/*OLSubTypeName*/));
                                row["OutletNameColumn"] = outletNamesCache.AddStringValue(reader.GetString(10/*OLTradingName*/));
                                row["OutletDeliveryAddressColumn"] = dAddressesCache.AddStringValue(reader.GetString(11/*OLDeliveryAddress*/));
                                // The card date is optional in this report, unlike in FailedVisits
                                // where it is read without a null check.
                                if (!reader.IsDBNull(12))
                                    row["OutletCardDateColumn"] = reader.GetDateTime(12/*OLCardDate*/);
                                if (!reader.IsDBNull(13))
                                    row["ProductGroupNameColumn"] = prgrNamesCache.AddStringValue(reader.GetString(13/*ProdGroupName*/));
                                if (!reader.IsDBNull(14))
                                    row["ProductTypeNameColumn"] = ptyprNamesCache.AddStringValue(reader.GetString(14/*ProdTypeName*/));
                                if (!reader.IsDBNull(15))
                                    row["UnitNameColumn"] = unitNamesCache.AddStringValue(reader.GetString(15/*Unit_Name*/));
                                // The packing capacity is read as decimal and stored unchanged,
                                // without passing through a dictionary.
                                if (!reader.IsDBNull(16))
                                    row["PackingCapacityColumn"] = reader.GetDecimal(16/*Packing_Capacity*/);
                                if (!reader.IsDBNull(17))
                                    row["PackingTypeColumn"] = packTypesCache.AddStringValue(reader.GetString(17/*Packing_Type*/));
                                if (!reader.IsDBNull(18))
                                    row["ProductCnNameColumn"] = prCnNamesCache.AddStringValue(reader.GetString(18/*ProductCnName*/));
                                if (!reader.IsDBNull(19))
                                    row["ProximityFactorColumn"] = proximityCache.AddStringValue(reader.GetString(19/*ProximityFactor*/));
                                // Only the value 1 gives true; 0 or any other integer gives false,
                                // and a NULL throws because this column has no IsDBNull guard.
                                if (reader.GetInt32(20/*BelongingTOPSKU*/) == 1)
                                {
                                    row["BelongingTOPSKUColumn"] = true;
                                }
                                else
                                {
                                    row["BelongingTOPSKUColumn"] = false;
                                }
                                // The completed plan count is optional, stored as a 64-bit value
                                // when present.
                                if (!reader.IsDBNull(21))
                                    row["OlCompletedPlanColumn"] = reader.GetInt64(21/*OlCompletedPlan*/);

                                // NewRow only creates a detached row; it joins the table only when
                                // added here.
                                table.Rows.Add(row);
                            }
                            // AcceptChanges marks every loaded row Unchanged, so consumers do not
                            // see 100000 pending inserts.
                            table.AcceptChanges();
                            reader.Close();
                        }
                    }
                }
                catch (OutOfMemoryException)
                {
                    // OutOfMemoryException is itself a SystemException, so this catch must stay
                    // above the general one; it frees the partly filled data set and rethrows the
                    // original exception unchanged.
                    dataSet.Dispose();
                    throw;
                }
                catch (SystemException ex)
                {
                    // Every other system failure, such as SqlException, a timeout, a cast error or
                    // a NULL read, is replaced by a SystemException whose text is built from the
                    // localized template, the report name and the original message; the original
                    // exception object is not attached.
                    throw new SystemException(
                        String.Format(Ixvonex.Reports.Localization.Resource.ReportBuildingError, ReportName, ex.Message));
                }

                // Only the typed ReportEntries table is handed back, while the data set that owns
                // it is not disposed here.
                return dataSet.ReportEntries;
            }

            /// <summary>
            /// Contains the mapping details that maps columns from data
            /// source to report's table.
            /// </summary>
            protected override System.Data.Common.DataTableMapping GetMapping()
            {
                // Builds a mapping whose source and target table names are both ReportName, for
                // code that uses DataTableMapping to route source columns into report columns.
                System.Data.Common.DataTableMapping tableMapping =
                    new System.Data.Common.DataTableMapping();
                tableMapping.SourceTable = ReportName;
                tableMapping.DataSetTable = ReportName;
                // These entries come from DataColumnMapping fields, two of which are declared
                // below in this class.
                tableMapping.ColumnMappings.AddRange(
                    new System.Data.Common.DataColumnMapping[]
                    {
                        Supervisor_name, MerchName, OLtype_name, OLSubTypeName,
                        OLTradingName, OLDeliveryAddress, OL_id, OL_Code,
                        ProdGroupName, ProdTypeName, Unit_Name, Packing_Capacity,
                        Packing_Type, ProductCnName, OLCardDate, ProximityFactor,
                        OLSchedule, OlCompletedPlan, BelongingTOPSKU
                    }
                );
                // Source names that differ most from their report columns are mapped inline;
                // OL_Visited, for example, fills OutletVisitedNumberColumn.
                tableMapping.ColumnMappings.Add("OL_Visited", "OutletVisitedNumberColumn");
                tableMapping.ColumnMappings.Add("OL_IsActive", "OutletActiveNumberColumn");
                tableMapping.ColumnMappings.Add("OL_HasRemains", "OutletHasRemainsColumn");

                return tableMapping;
            }

            #region Column mappings

            /// <summary>
            /// Field-held mappings for this report only, added to the table mapping in GetMapping.
            /// </summary>
            private System.Data.Common.DataColumnMapping
                BelongingTOPSKU = new System.Data.Common.DataColumnMapping("BelongingTOPSKU", "BelongingTOPSKUColumn");
            private System.Data.Common.DataColumnMapping
                OlCompletedPlan = new System.Data.Common.DataColumnMapping("OlCompletedPlan", "OlCompletedPlanColumn");

            #endregion
        } //CoverageAnalysisDataProvider class

        /// <summary>
        /// This class is a data provider of Failed Visits report.
        /// </summary>
        public class FailedVisitsDataProvider : DataProviderBase
        {
            /// <summary>
            /// The name of the report in the database.
            /// </summary>
            public override string ReportName
            {
                get
                {
                    // The name used to find the FailedVisits table in the data set and for the
                    // mapping's table names.
                    return "FailedVisits";
                }
            }

            /// <summary>
            /// Gets the Failed Visits report data using specified parameters.
            /// </summary>
            /// <param name="startDate">Start date.</param>
            /// <param name="endDate">End date.</param>
            /// <returns>Failed Visits Data Entry list.</returns>
            public Ixvonex.Reports.DataProvider.Entities.FailedVisitsDataSet.ReportEntriesDataTable GetReportData
                (DateTime startDate, DateTime endDate,
                 List<Ixvonex.Reports.ModelDataProvider.Entities.Merchandiser> merchList)
            {
                // Same lifecycle as the CoverageAnalysis provider: one typed data set per call,
                // disposed only on OutOfMemoryException.
                Ixvonex.Reports.DataProvider.Entities.FailedVisitsDataSet dataSet =
                        new Ixvonex.Reports.DataProvider.Entities.FailedVisitsDataSet();
                try
                {
                    using (SqlConnection connection = new SqlConnection(
                        Ixvonex.Reports.DataAccess.DataAccessLayer.ConnectionString.ToString()))
                    {
                        connection.Open();

                        // Another stored procedure with the same five parameters and the same 3000
                        // second (50 minute) timeout as the coverage report.
                        SqlCommand command = new SqlCommand("spDW_SV_FailedVisits", connection);
                        command.CommandType = CommandType.StoredProcedure;
                        command.CommandTimeout = 3000;

                        //Sets up the parameters for the SP.
                        command.Parameters.Add("@lowerDate", SqlDbType.DateTime);
                        command.Parameters["@lowerDate"].Value = startDate;

                        command.Parameters.Add("@upperDate", SqlDbType.DateTime);
                        command.Parameters["@upperDate"].Value = endDate;

                        command.Parameters.Add("@merchandisersCnt", SqlDbType.Int);
                        command.Parameters["@merchandisersCnt"].Value = merchList.Count;

                        command.Parameters.Add("@merchandisersIDs", SqlDbType.VarChar);
                        command.Parameters["@merchandisersIDs"].Value = GetMerchandiserIDs(merchList);

                        command.Parameters.Add("@supervisorId", SqlDbType.Int);
                        command.Parameters["@supervisorId"].Value = DBNull.Value;

                        // Again, one dictionary per string column, set up fresh on each call and
                        // dropped when it returns.
                        Dictionary<string, string> supervisorsCache = new Dictionary<string, string>();
                        Dictionary<string, string> merchandisersCache = new Dictionary<string, string>();
                        Dictionary<string, string> typesCache = new Dictionary<string, string>();
                        Dictionary<string, string> subTypesCache = new Dictionary<string, string>();
                        Dictionary<string, string> outletNamesCache = new Dictionary<string, string>();
                        Dictionary<string, string> dAddressesCache = new Dictionary<string, string>();
                        Dictionary<string, string> tradingNamesCache = new Dictionary<string, string>();
                        Dictionary<string, string> addressCache = new Dictionary<string, string>();

                        Dictionary<string, string> statuesCache = new Dictionary<string, string>();
                        Dictionary<string, string> merchenStatuesCache = new Dictionary<string, string>();

                        Dictionary<string, string> codesCache = new Dictionary<string, string>();
                        Dictionary<string, string> districtsCache = new Dictionary<string, string>();
                        Dictionary<string, string> citiesCache = new Dictionary<string, string>();

                        // Reasons are optional per row, so this dictionary may stay empty when no
                        // visit has a recorded reason.
                        Dictionary<string, string> reasonsCache = new Dictionary<string, string>();

                        Dictionary<string, string> factCache = new Dictionary<string, string>();

                        Dictionary<string, string> lawCache = new Dictionary<string, string>();

                        Dictionary<string, string> commentsCache = new Dictionary<string, string>();

                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            // The same lookup rule applies: ReportEntries sees these rows only if
                            // the data set gives that table the ReportName name.
                            System.Data.DataTable table = dataSet.Tables[ReportName];
                            table.MinimumCapacity = 100000;
                            //Populates the DataSet.
                            while (reader.Read())
                            {
                                DataRow row = table.NewRow();

                                // Ordinals follow this procedure's own result layout, which
                                // differs from the coverage report's; for example, position 3 here
                                // is OL_id.
                                row["SupervisorNameColumn"] = supervisorsCache.AddStringValue(reader.GetString(0/*Supervisor_name*/));
                                row["MerchandiserNameColumn"] = merchandisersCache.AddStringValue(reader.GetString(1/*MerchName*/));
                                // The failed visit count is read as a 32-bit int, unlike the
                                // 64-bit counts in the coverage report, so the procedure must
                                // return int for this column.
                                row["FailedVisitsCountColumn"] = reader.GetInt32(2/*FailedVisitsCount*/);
                                row["OutletIDColumn"] = reader.GetInt64(3/*OL_id*/);
                                row["OutletExternalCodeColumn"] = codesCache.AddStringValue(reader.GetString(4/*OL_Code*/));
                                // Only the reason and the comments are guarded against NULL in
                                // this loop; any other NULL column makes the read throw, and the
                                // exception comes back as a report building error.
                                if (!reader.IsDBNull(5)/*Reason*/)
                                    row["InaccessibilityReasonColumn"] = reasonsCache.AddStringValue(reader.GetString(5/*Reason*/));
                                // The fact and law addresses come from columns FactTT and LawTT,
                                // which GetMapping maps explicitly to these report column names.
                                row["OutletFactAddressNameColumn"] = factCache.AddStringValue(reader.GetString(6/*FactTT*/));
                                row["OutletLawAddressNameColumn"] = lawCache.AddStringValue(reader.GetString(7/*LawTT*/));
                                row["OutletSubTypeColumn"] = subTypesCache.AddStringValue(reader.GetString(8/*OLSubTypeName*/));
                                row["OutletTypeColumn"] = typesCache.AddStringValue(reader.GetString(9/*OLtype_name*/));
                                row["OutletNameColumn"] = outletNamesCache.AddStringValue(reader.GetString(10/*OLName*/));
                                row["OutletDeliveryAddressColumn"] = dAddressesCache.AddStringValue(reader.GetString(11/*OLDeliveryAddress*/));
                                // The trading name and the plain name (position 10) are separate
                                // columns with separate dictionaries.
                                row["OutletTradingNameColumn"] = tradingNamesCache.AddStringValue(reader.GetString(12/*OLTradingName*/));
                                row["OutletAddressColumn"] = addressCache.AddStringValue(reader.GetString(13/*OLAddress*/));
                                row["OutletStatusColumn"] = statuesCache.AddStringValue(reader.GetString(14/*OutletsSatus*/));
                                row["MerchandiserStatusColumn"] = merchenStatuesCache.AddStringValue(reader.GetString(15/*MerchStatus*/));
                                row["DistrictNameColumn"] = districtsCache.AddStringValue(reader.GetString(16/*Cust_Name*/));
                                row["CityNameColumn"] = citiesCache.AddStringValue(reader.GetString(17/*City_Name*/));
                                // When the comment is NULL, CommentsColumn keeps its column
                                // default.
                                if (!reader.IsDBNull(18/*Comments*/))
                                    row["CommentsColumn"] = commentsCache.AddStringValue(reader.GetString(18/*Comments*/));
                                // The card date has no IsDBNull guard here, so every row must
                                // carry a date.
                                row["OutletCardDateColumn"] = reader.GetDateTime(19/*OLCardDate*/);

                                table.Rows.Add(row);
                            }
                            // Loaded rows are committed as Unchanged before the table is returned.
                            table.AcceptChanges();
                            reader.Close();
                        }
                    }
                }
                catch (OutOfMemoryException)
                {
                    // The partly filled data set is disposed before the original
                    // OutOfMemoryException is rethrown untouched.
                    dataSet.Dispose();
                    throw;
                }
                catch (SystemException ex)
                {
                    // Other system failures reach the caller as a new SystemException built from
                    // the localized template, the report name and the original message.
                    throw new SystemException(
                        String.Format(Ixvonex.Reports.Localization.Resource.ReportBuildingError, ReportName, ex.Message));
                }

                return dataSet.ReportEntries;
            }

            /// <summary>
            /// Contains the mapping details that maps columns from data
            /// source to report's table.
            /// </summary>
            protected override System.Data.Common.DataTableMapping GetMapping()
            {
                // Builds the FailedVisits mapping with both table names set to ReportName, plus
                // its column list.
                System.Data.Common.DataTableMapping tableMapping =
                    new System.Data.Common.DataTableMapping();
                tableMapping.SourceTable = ReportName;
                tableMapping.DataSetTable = ReportName;
                tableMapping.ColumnMappings.AddRange(
                    new System.Data.Common.DataColumnMapping[]
                    {
                        Supervisor_name, MerchName,
                        OLtype_name, OLSubTypeName,
                        OLName, OLDeliveryAddress,
                        OLTradingName, OLAddress,
                        OL_id, OL_Code, MerchStatus,
                        OutletsSatus, Cust_Name, City_Name,
                        OLCardDate, Comments, Area_Name
                    }
                );
                // Source columns whose names differ from their report columns are mapped by hand;
                // Reason goes to InaccessibilityReasonColumn, matching how the read loop stores
                // ordinal 5.
                tableMapping.ColumnMappings.Add("FailedVisitsCount", "FailedVisitsCountColumn");
                tableMapping.ColumnMappings.Add("Reason", "InaccessibilityReasonColumn");
                tableMapping.ColumnMappings.Add("FactTT", "OutletFactAddressNameColumn");
                tableMapping.ColumnMappings.Add("LawTT", "OutletLawAddressNameColumn");

                return tableMapping;
            }
        } //FailedVisitsDataProvider class
    } //Namespace close brace for DataProvider.Providers
}
