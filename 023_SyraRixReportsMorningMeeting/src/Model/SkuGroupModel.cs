using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BLToolkit.EditableObjects;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// The M3 and list type an item belongs to, for showing a filtered list.
	/// </summary>
	public interface ISkuGroupModel
	{
		int M3Id { get; }
		int ListType { get; }
	}

	/// <summary>
	/// Common part of a product set and an SKU list item: its keys, name, channels and the ids of
	/// the product tree nodes chosen for it. Tracks its own changes: an object never accepted
	/// (new, or just read from the database) counts as dirty until AcceptChanges.
	/// </summary>
	public abstract class SkuGroupModel<T> : EditableObject<T>, ISkuGroupModel where T : SkuGroupModel<T>
	{
		#region PrivateMembers 

		private readonly List<int> _idList = new List<int>();
		private Dictionary<string, object> _acceptedValues;

		#endregion

		#region Properties 

		public int SKUGroupId { get; set; }
		public int SetId { get; set; }
		public int ListType { get; set; }
		public int CountryId { get; set; }
		public int M3Id { get; set; }
		public string SKUGroupName { get; set; }
		public int ChannelMask { get; set; }

		/// <summary>
		/// Ids of the chosen product tree nodes.
		/// </summary>
		public List<int> IdList
		{
			get { return _idList; }
		}

		/// <summary>
		/// The chosen ids as comma separated text; setting it replaces the list.
		/// </summary>
		public string SelectedIdList
		{
			get { return string.Join(",", _idList); }
			set
			{
				_idList.Clear();
				foreach (var id in (value ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					AddIdToList(int.Parse(id));
				}
			}
		}

		public bool IsIdListModified
		{
			get { return IsDirtyMember("SelectedIdList"); }
		}

		public bool IsDirty
		{
			get { return TrackedProperties().Any(p => IsDirtyMember(p.Name)); }
		}

		#endregion

		#region Public methods 

		public void AddIdToList(int id)
		{
			if (!_idList.Contains(id))
			{
				_idList.Add(id);
			}
		}

		public bool IsDirtyMember(string name)
		{
			return _acceptedValues == null || !Equals(_acceptedValues[name], GetType().GetProperty(name).GetValue(this, null));
		}

		public void AcceptChanges()
		{
			_acceptedValues = TrackedProperties().ToDictionary(p => p.Name, p => p.GetValue(this, null));
		}

		#endregion

		#region Private methods 

		private IEnumerable<PropertyInfo> TrackedProperties()
		{
			return GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite);
		}

		#endregion
	}
}
