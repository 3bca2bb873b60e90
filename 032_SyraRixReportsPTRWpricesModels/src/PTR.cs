/*
 * Holds one PTR price row filled through BLToolkit column mapping and tracks edits to its price,
 * dates and status. While notification is off, setters store values silently. EnablePropetyNotify
 * snapshots the current price, dates and status as originals and switches notification on or off.
 * After that, setters raise PropertyChanged only on a real change, and HasValuesChanged and
 * IsStatusModified compare the live values against that snapshot.
 */
using BLToolkit.Mapping;
using System;
using System.ComponentModel;

namespace SyraRix.Reports.PTRWprices.Models
{
    class PTR : ISourceModel, INotifyPropertyChanged
    {
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Starts false, so values assigned before EnablePropetyNotify(true) raise no events and
		/// become part of the first snapshot.
		/// </summary>
		private bool _isNotifyOn = false;
		private decimal _price;
		private DateTime _startDate;
		private DateTime _endDate;
		private int _status;
		/// <summary>
		/// These baseline copies are written only by SaveOriginals. Until the first snapshot they
		/// hold defaults (zero and DateTime.MinValue), so the change checks report a difference
		/// whenever a live value is not its default.
		/// </summary>
		private decimal _priceOrig;
		private DateTime _startDateOrig;
		private DateTime _endDateOrig;
		private int _statusOrig;
		
		public bool Check { get; set; }
		
		[MapField("Id")]
		public Int64 Id { get; set; }
		
		[MapField("DISTR_Id")]
		public String DISTR_Id { get; set; }
		
		[MapField("DISTR_NAME")]
		public String DISTR_NAME { get; set; }
		
		[MapField("Cust_Id")]
		public String Cust_Id { get; set; }
		
		[MapField("Cust_NAME")]
		public String Cust_NAME { get; set; }
		
		[MapField("GrdCode")]
		public String GrdCode { get; set; }
		
		[MapField("Network_Name")]
		public String Network_Name { get; set; }
		
		[MapField("HLCode")]
		public String HLCode { get; set; }
		
		[MapField("ProductCnName")]
		public String ProductCnName { get; set; }
		
		[MapField("ProductCode")]
		public String ProductCode { get; set; }
		
		[MapField("ProductName")]
		public String ProductName { get; set; }
		
		[MapField("Price")]
		public Decimal Price 
		{
			get { return _price; }
			set
			{
				// With notification off, the value is stored without comparison. With it on,
				// assigning an equal value stores nothing and raises no event.
				if (!_isNotifyOn)
					_price = value;
				else if (_price != value)
				{
					_price = value;
					OnNotify("Price");
				}
			}
		}
		
		[MapField("StartDate")]
		public DateTime StartDate 
		{
			get { return _startDate; }
			set
			{
				if (!_isNotifyOn)
					_startDate = value;
				else if (_startDate != value)
				{
					_startDate = value;
					OnNotify("StartDate");
				}
			}
		}
		
		[MapField("EndDate")]
		public DateTime EndDate
		{
			get { return _endDate; }
			set
			{
				if (!_isNotifyOn)
					_endDate = value;
				else if (_endDate != value)
				{
					_endDate = value;
					OnNotify("EndDate");
				}
			}
		}
		
		[MapField("Status")]
		public Int32 Status
		{
			get { return _status; }
			set
			{
				if (!_isNotifyOn)
					_status = value;
				else if (_status != value)
				{
					_status = value;
					OnNotify("Status");
				}
			}
		}
		
		[MapField("login")]
		public String login { get; set; }
		
		[MapField("dlm")]
		public String dlm { get; set; }
		
		[MapField("Country_id")]
		public String Country_id { get; set; }
		
		[MapField("Country_name")]
		public String Country_name { get; set; }
		
		[MapField("ErrorMessage")]
		public String ErrorMessage { get; set; }
		
		private void OnNotify(string propName)
		{
			// Copying the delegate to a local keeps the null check and the call on the same
			// instance, even if a subscriber detaches in between.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propName));
		}
		
		void SaveOriginals()
		{
			_priceOrig = _price;
			_startDateOrig = _startDate;
			_endDateOrig = _endDate;
			_statusOrig = _status;
		}

		#region ISourceModel
		public bool IsStatusModified
		{
			get { return !(_statusOrig == _status); }
		}
		
		/// <summary>
		/// Status is left out here and is reported by IsStatusModified instead. The comparison is
		/// against the snapshot, not against earlier edits: with a snapshot price of 10, setting 12
		/// makes this true, and setting 10 again makes it false.
		/// </summary>
		public bool HasValuesChanged 
		{ 
			get 
			{
				return !(_priceOrig == _price 
					&& _startDateOrig.Equals(_startDate) 
					&& _endDateOrig.Equals(_endDate)); 
			}
		}

		public void EnablePropetyNotify(bool enable)
		{
			// The snapshot is taken whether enabling or disabling, so each call resets the
			// baseline used by HasValuesChanged and IsStatusModified.
			SaveOriginals();
			_isNotifyOn = enable;
		}

		public decimal GetValue()
		{
			return Price;
		}

		public Int32 GetStatus()
		{
			return Status;
		}
		#endregion
    }
}
