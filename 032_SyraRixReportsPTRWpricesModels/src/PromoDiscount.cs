/*
 * Holds one promo discount row filled through BLToolkit's MapField mapping and tracks edits to its
 * discount, dates and status. Notification starts off, so while rows are read in, the four tracked
 * setters only store values. EnablePropetyNotify copies the current values into the *Orig fields
 * and then turns notification on or off. With it on, a setter raises PropertyChanged only when the
 * new value differs, and the report screen uses that to collect edited rows. HasValuesChanged and
 * IsStatusModified compare the live fields with that copy, and GetValue and GetStatus hand the
 * discount and status to the save step.
 */
using BLToolkit.Mapping;
using System;
using System.ComponentModel;

namespace SyraRix.Reports.PTRWprices.Models
{
	/// <summary>
	/// Promo discount row for a customer and product; PercentD, StartDate, EndDate and Status are
	/// tracked against a snapshot to decide what needs saving.
	/// </summary>
	class PromoDiscount : ISourceModel, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Changed only by EnablePropetyNotify; the other mapped properties never notify, whatever
		/// its value.
		/// </summary>
		private bool _isNotifyOn = false;
		private decimal _percentD;
		private DateTime _startDate;
		private DateTime _endDate;
		private int _status;
		private decimal _percentDOrig;
		private DateTime _startDateOrig;
		private DateTime _endDateOrig;
		private int _statusOrig;
		
		/// <summary>
		/// Not mapped to a column; it is the grid's tick box, read by name when ticked rows are
		/// reloaded for editing.
		/// </summary>
		public bool Check { get; set; }
		
		[MapField("Id")]
		public Int64 Id { get; set; }
		
		[MapField("Cust_Id")]
		public String Cust_Id { get; set; }
		
		[MapField("Cust_NAME")]
		public String Cust_NAME { get; set; }
		
		[MapField("ProductCode")]
		public String ProductCode { get; set; }
		
		[MapField("ProductName")]
		public String ProductName { get; set; }
		
		[MapField("PercentD")]
		public Decimal PercentD
		{
			get { return _percentD; }
			set
			{
				// With notification on, writing the same value raises nothing: 5 over 5 is silent,
				// while 7 over 5 raises PercentD.
				if (!_isNotifyOn)
					_percentD = value;
				else if (_percentD != value)
				{
					_percentD = value;
					OnNotify("PercentD");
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
		
		[MapField("NomerPS")]
		public String NomerPS { get; set; }
		
		[MapField("NamePS")]
		public String NamePS { get; set; }
		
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
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propName));
		}
		
		void SaveOriginals()
		{
			_percentDOrig = _percentD;
			_startDateOrig = _startDate;
			_endDateOrig = _endDate;
			_statusOrig = _status;
		}

		#region ISourceModel
		public bool IsStatusModified
		{
			get { return !(_statusOrig == _status); }
		}
		
		public bool HasValuesChanged 
		{ 
			get 
			{
				return !(_percentDOrig == _percentD 
					&& _startDateOrig.Equals(_startDate) 
					&& _endDateOrig.Equals(_endDate)); 
			}
		}

		public void EnablePropetyNotify(bool enable)
		{
			SaveOriginals();
			_isNotifyOn = enable;
		}

		public decimal GetValue()
		{
			return PercentD;
		}

		public Int32 GetStatus()
		{
			return Status;
		}
		#endregion
	}
}
