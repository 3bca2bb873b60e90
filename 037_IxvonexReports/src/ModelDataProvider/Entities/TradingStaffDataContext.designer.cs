#pragma warning disable 1591

namespace Ixvonex.Reports.ModelDataProvider.Entities
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;


	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="LDB")]
	public class TradingStaffDataContext : System.Data.Linq.DataContext
	{

		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();


		public TradingStaffDataContext() :
				base(global::Ixvonex.Reports.Properties.Settings.Default.LDBConnectionString, mappingSource)
		{
		}

		public TradingStaffDataContext(string connection) :
				base(connection, mappingSource)
		{
		}

		public TradingStaffDataContext(System.Data.IDbConnection connection) :
				base(connection, mappingSource)
		{
		}

		public TradingStaffDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
				base(connection, mappingSource)
		{
		}

		public TradingStaffDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
				base(connection, mappingSource)
		{
		}

		public System.Data.Linq.Table<Supervisors> Supervisors
		{
			get
			{
				return this.GetTable<Supervisors>();
			}
		}

		public System.Data.Linq.Table<Merchandisers> Merchandisers
		{
			get
			{
				return this.GetTable<Merchandisers>();
			}
		}

		public System.Data.Linq.Table<MerchandiserActivityType> MerchandiserActivityTypes
		{
			get
			{
				return this.GetTable<MerchandiserActivityType>();
			}
		}

		public System.Data.Linq.Table<ActivityType> ActivityTypes
		{
			get
			{
				return this.GetTable<ActivityType>();
			}
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.spDW_MerchandisersGetList")]
		public ISingleResult<Merchandiser> spDW_MerchandisersGetList([global::System.Data.Linq.Mapping.ParameterAttribute(Name="ReportId", DbType="Int")] System.Nullable<int> reportId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), reportId);
			return ((ISingleResult<Merchandiser>)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.spDW_SupervisorsGetList")]
		public ISingleResult<Supervisor> spDW_SupervisorsGetList([global::System.Data.Linq.Mapping.ParameterAttribute(Name="ReportId", DbType="Int")] System.Nullable<int> reportId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), reportId);
			return ((ISingleResult<Supervisor>)(result.ReturnValue));
		}
	}
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.tblSupervisors")]
	public class Supervisors : INotifyPropertyChanging, INotifyPropertyChanged
	{

		private int _ID;

		private string _Name;

		private int _UserType_ID;

		private int _Region_Id;

		private System.DateTime _DLM;

		private byte _Status;

		private EntityRef<Merchandisers> _Merchandisers;

		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		public Supervisors()
		{
			this._Merchandisers = default(EntityRef<Merchandisers>);
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="Supervisor_id", Storage="_ID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int ID
		{
			get
			{
				return this._ID;
			}
			set
			{
				if ((this._ID != value))
				{
					this.SendPropertyChanging();
					this._ID = value;
					this.SendPropertyChanged("ID");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="Supervisor_name", Storage="_Name", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserType_ID", DbType="Int NOT NULL")]
		public int UserType_ID
		{
			get
			{
				return this._UserType_ID;
			}
			set
			{
				if ((this._UserType_ID != value))
				{
					this.SendPropertyChanging();
					this._UserType_ID = value;
					this.SendPropertyChanged("UserType_ID");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Region_Id", DbType="Int NOT NULL")]
		public int Region_Id
		{
			get
			{
				return this._Region_Id;
			}
			set
			{
				if ((this._Region_Id != value))
				{
					this.SendPropertyChanging();
					this._Region_Id = value;
					this.SendPropertyChanged("Region_Id");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DLM", DbType="DateTime NOT NULL")]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="TinyInt NOT NULL")]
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

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Merchandisers_Supervisors", Storage="_Merchandisers", ThisKey="ID", OtherKey="SupervisorId", IsForeignKey=true)]
		public Merchandisers Merchandisers
		{
			get
			{
				return this._Merchandisers.Entity;
			}
			set
			{
				Merchandisers previousValue = this._Merchandisers.Entity;
				if (((previousValue != value) 
							|| (this._Merchandisers.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Merchandisers.Entity = null;
						previousValue.Supervisors.Remove(this);
					}
					this._Merchandisers.Entity = value;
					if ((value != null))
					{
						value.Supervisors.Add(this);
						this._ID = value.SupervisorId;
					}
					else
					{
						this._ID = default(int);
					}
					this.SendPropertyChanged("Merchandisers");
				}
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
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.tblSyncStatus")]
	public class Merchandisers : INotifyPropertyChanging, INotifyPropertyChanged
	{

		private int _ID;

		private string _Name;

		private string _DeviceSerialNumber;

		private int _UserType_ID;

		private int _SupervisorId;

		private System.Nullable<System.DateTime> _SyncDate;

		private bool _SyncStatus;

		private bool _MerchStatus;

		private bool _ChangePassword;

		private System.Nullable<long> _OLCardMinValue;

		private System.Nullable<long> _OLCardCurrentValue;

		private System.Nullable<long> _OLCardMaxValue;

		private System.Nullable<long> _OrderNoMinValue;

		private System.Nullable<long> _OrderNoCurrentvalue;

		private System.Nullable<long> _OrderNoMaxValue;

		private System.Nullable<long> _OutletMinValue;

		private System.Nullable<long> _OutletCurrentValue;

		private System.Nullable<long> _OutletMaxValue;

		private System.Nullable<long> _RouteMinValue;

		private System.Nullable<long> _RouteCurrentValue;

		private System.Nullable<long> _RouteMaxValue;

		private System.DateTime _LastStockUpdateDate;

		private System.DateTime _DLM;

		private byte _Status;

		private byte _AllowOutlMngt;

		private bool _IsDistribCopy;

		private bool _IsDocumentCopy;

		private System.Nullable<long> _TaxFactureNoCurrentValue;

		private string _Prefix;

		private bool _UseGPS;

		private EntitySet<Supervisors> _Supervisors;

		private EntitySet<MerchandiserActivityType> _tblSyncStatusActTypesLinks;

		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		public Merchandisers()
		{
			this._Supervisors = new EntitySet<Supervisors>(new Action<Supervisors>(this.attach_Supervisors), new Action<Supervisors>(this.detach_Supervisors));
			this._tblSyncStatusActTypesLinks = new EntitySet<MerchandiserActivityType>(new Action<MerchandiserActivityType>(this.attach_tblSyncStatusActTypesLinks), new Action<MerchandiserActivityType>(this.detach_tblSyncStatusActTypesLinks));
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="Merch_id", Storage="_ID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int ID
		{
			get
			{
				return this._ID;
			}
			set
			{
				if ((this._ID != value))
				{
					this.SendPropertyChanging();
					this._ID = value;
					this.SendPropertyChanged("ID");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="MerchName", Storage="_Name", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeviceSerialNumber", DbType="VarChar(256) NOT NULL", CanBeNull=false)]
		public string DeviceSerialNumber
		{
			get
			{
				return this._DeviceSerialNumber;
			}
			set
			{
				if ((this._DeviceSerialNumber != value))
				{
					this.SendPropertyChanging();
					this._DeviceSerialNumber = value;
					this.SendPropertyChanged("DeviceSerialNumber");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserType_ID", DbType="Int NOT NULL")]
		public int UserType_ID
		{
			get
			{
				return this._UserType_ID;
			}
			set
			{
				if ((this._UserType_ID != value))
				{
					this.SendPropertyChanging();
					this._UserType_ID = value;
					this.SendPropertyChanged("UserType_ID");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="Supervisor_ID", Storage="_SupervisorId", DbType="Int NOT NULL")]
		public int SupervisorId
		{
			get
			{
				return this._SupervisorId;
			}
			set
			{
				if ((this._SupervisorId != value))
				{
					this.SendPropertyChanging();
					this._SupervisorId = value;
					this.SendPropertyChanged("SupervisorId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SyncDate", DbType="DateTime")]
		public System.Nullable<System.DateTime> SyncDate
		{
			get
			{
				return this._SyncDate;
			}
			set
			{
				if ((this._SyncDate != value))
				{
					this.SendPropertyChanging();
					this._SyncDate = value;
					this.SendPropertyChanged("SyncDate");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SyncStatus", DbType="Bit NOT NULL")]
		public bool SyncStatus
		{
			get
			{
				return this._SyncStatus;
			}
			set
			{
				if ((this._SyncStatus != value))
				{
					this.SendPropertyChanging();
					this._SyncStatus = value;
					this.SendPropertyChanged("SyncStatus");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MerchStatus", DbType="Bit NOT NULL")]
		public bool MerchStatus
		{
			get
			{
				return this._MerchStatus;
			}
			set
			{
				if ((this._MerchStatus != value))
				{
					this.SendPropertyChanging();
					this._MerchStatus = value;
					this.SendPropertyChanged("MerchStatus");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChangePassword", DbType="Bit NOT NULL")]
		public bool ChangePassword
		{
			get
			{
				return this._ChangePassword;
			}
			set
			{
				if ((this._ChangePassword != value))
				{
					this.SendPropertyChanging();
					this._ChangePassword = value;
					this.SendPropertyChanged("ChangePassword");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OLCardMinValue", DbType="BigInt")]
		public System.Nullable<long> OLCardMinValue
		{
			get
			{
				return this._OLCardMinValue;
			}
			set
			{
				if ((this._OLCardMinValue != value))
				{
					this.SendPropertyChanging();
					this._OLCardMinValue = value;
					this.SendPropertyChanged("OLCardMinValue");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OLCardCurrentValue", DbType="BigInt")]
		public System.Nullable<long> OLCardCurrentValue
		{
			get
			{
				return this._OLCardCurrentValue;
			}
			set
			{
				if ((this._OLCardCurrentValue != value))
				{
					this.SendPropertyChanging();
					this._OLCardCurrentValue = value;
					this.SendPropertyChanged("OLCardCurrentValue");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OLCardMaxValue", DbType="BigInt")]
		public System.Nullable<long> OLCardMaxValue
		{
			get
			{
				return this._OLCardMaxValue;
			}
			set
			{
				if ((this._OLCardMaxValue != value))
				{
					this.SendPropertyChanging();
					this._OLCardMaxValue = value;
					this.SendPropertyChanged("OLCardMaxValue");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderNoMinValue", DbType="BigInt")]
		public System.Nullable<long> OrderNoMinValue
		{
			get
			{
				return this._OrderNoMinValue;
			}
			set
			{
				if ((this._OrderNoMinValue != value))
				{
					this.SendPropertyChanging();
					this._OrderNoMinValue = value;
					this.SendPropertyChanged("OrderNoMinValue");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderNoCurrentvalue", DbType="BigInt")]
		public System.Nullable<long> OrderNoCurrentvalue
		{
			get
			{
				return this._OrderNoCurrentvalue;
			}
			set
			{
				if ((this._OrderNoCurrentvalue != value))
				{
					this.SendPropertyChanging();
					this._OrderNoCurrentvalue = value;
					this.SendPropertyChanged("OrderNoCurrentvalue");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderNoMaxValue", DbType="BigInt")]
		public System.Nullable<long> OrderNoMaxValue
		{
			get
			{
				return this._OrderNoMaxValue;
			}
			set
			{
				if ((this._OrderNoMaxValue != value))
				{
					this.SendPropertyChanging();
					this._OrderNoMaxValue = value;
					this.SendPropertyChanged("OrderNoMaxValue");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletMinValue", DbType="BigInt")]
		public System.Nullable<long> OutletMinValue
		{
			get
			{
				return this._OutletMinValue;
			}
			set
			{
				if ((this._OutletMinValue != value))
				{
					this.SendPropertyChanging();
					this._OutletMinValue = value;
					this.SendPropertyChanged("OutletMinValue");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletCurrentValue", DbType="BigInt")]
		public System.Nullable<long> OutletCurrentValue
		{
			get
			{
				return this._OutletCurrentValue;
			}
			set
			{
				if ((this._OutletCurrentValue != value))
				{
					this.SendPropertyChanging();
					this._OutletCurrentValue = value;
					this.SendPropertyChanged("OutletCurrentValue");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletMaxValue", DbType="BigInt")]
		public System.Nullable<long> OutletMaxValue
		{
			get
			{
				return this._OutletMaxValue;
			}
			set
			{
				if ((this._OutletMaxValue != value))
				{
					this.SendPropertyChanging();
					this._OutletMaxValue = value;
					this.SendPropertyChanged("OutletMaxValue");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RouteMinValue", DbType="BigInt")]
		public System.Nullable<long> RouteMinValue
		{
			get
			{
				return this._RouteMinValue;
			}
			set
			{
				if ((this._RouteMinValue != value))
				{
					this.SendPropertyChanging();
					this._RouteMinValue = value;
					this.SendPropertyChanged("RouteMinValue");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RouteCurrentValue", DbType="BigInt")]
		public System.Nullable<long> RouteCurrentValue
		{
			get
			{
				return this._RouteCurrentValue;
			}
			set
			{
				if ((this._RouteCurrentValue != value))
				{
					this.SendPropertyChanging();
					this._RouteCurrentValue = value;
					this.SendPropertyChanged("RouteCurrentValue");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RouteMaxValue", DbType="BigInt")]
		public System.Nullable<long> RouteMaxValue
		{
			get
			{
				return this._RouteMaxValue;
			}
			set
			{
				if ((this._RouteMaxValue != value))
				{
					this.SendPropertyChanging();
					this._RouteMaxValue = value;
					this.SendPropertyChanged("RouteMaxValue");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastStockUpdateDate", DbType="DateTime NOT NULL")]
		public System.DateTime LastStockUpdateDate
		{
			get
			{
				return this._LastStockUpdateDate;
			}
			set
			{
				if ((this._LastStockUpdateDate != value))
				{
					this.SendPropertyChanging();
					this._LastStockUpdateDate = value;
					this.SendPropertyChanged("LastStockUpdateDate");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DLM", DbType="DateTime NOT NULL")]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="TinyInt NOT NULL")]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AllowOutlMngt", DbType="TinyInt NOT NULL")]
		public byte AllowOutlMngt
		{
			get
			{
				return this._AllowOutlMngt;
			}
			set
			{
				if ((this._AllowOutlMngt != value))
				{
					this.SendPropertyChanging();
					this._AllowOutlMngt = value;
					this.SendPropertyChanged("AllowOutlMngt");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsDistribCopy", DbType="Bit NOT NULL")]
		public bool IsDistribCopy
		{
			get
			{
				return this._IsDistribCopy;
			}
			set
			{
				if ((this._IsDistribCopy != value))
				{
					this.SendPropertyChanging();
					this._IsDistribCopy = value;
					this.SendPropertyChanged("IsDistribCopy");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsDocumentCopy", DbType="Bit NOT NULL")]
		public bool IsDocumentCopy
		{
			get
			{
				return this._IsDocumentCopy;
			}
			set
			{
				if ((this._IsDocumentCopy != value))
				{
					this.SendPropertyChanging();
					this._IsDocumentCopy = value;
					this.SendPropertyChanged("IsDocumentCopy");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxFactureNoCurrentValue", DbType="BigInt")]
		public System.Nullable<long> TaxFactureNoCurrentValue
		{
			get
			{
				return this._TaxFactureNoCurrentValue;
			}
			set
			{
				if ((this._TaxFactureNoCurrentValue != value))
				{
					this.SendPropertyChanging();
					this._TaxFactureNoCurrentValue = value;
					this.SendPropertyChanged("TaxFactureNoCurrentValue");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prefix", DbType="VarChar(20)")]
		public string Prefix
		{
			get
			{
				return this._Prefix;
			}
			set
			{
				if ((this._Prefix != value))
				{
					this.SendPropertyChanging();
					this._Prefix = value;
					this.SendPropertyChanged("Prefix");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UseGPS", DbType="Bit NOT NULL")]
		public bool UseGPS
		{
			get
			{
				return this._UseGPS;
			}
			set
			{
				if ((this._UseGPS != value))
				{
					this.SendPropertyChanging();
					this._UseGPS = value;
					this.SendPropertyChanged("UseGPS");
				}
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Merchandisers_Supervisors", Storage="_Supervisors", ThisKey="SupervisorId", OtherKey="ID")]
		public EntitySet<Supervisors> Supervisors
		{
			get
			{
				return this._Supervisors;
			}
			set
			{
				this._Supervisors.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Merchandisers_MerchandiserActivityType", Storage="_tblSyncStatusActTypesLinks", ThisKey="ID", OtherKey="MerchandiserID")]
		public EntitySet<MerchandiserActivityType> tblSyncStatusActTypesLinks
		{
			get
			{
				return this._tblSyncStatusActTypesLinks;
			}
			set
			{
				this._tblSyncStatusActTypesLinks.Assign(value);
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

		private void attach_Supervisors(Supervisors entity)
		{
			this.SendPropertyChanging();
			entity.Merchandisers = this;
		}

		private void detach_Supervisors(Supervisors entity)
		{
			this.SendPropertyChanging();
			entity.Merchandisers = null;
    }
    
		private void attach_tblSyncStatusActTypesLinks(MerchandiserActivityType entity)
		{
			this.SendPropertyChanging();
			entity.Merchandisers = this;
		}

		private void detach_tblSyncStatusActTypesLinks(MerchandiserActivityType entity)
		{
			this.SendPropertyChanging();
			entity.Merchandisers = null;
		}
	}
}
#pragma warning restore 1591
