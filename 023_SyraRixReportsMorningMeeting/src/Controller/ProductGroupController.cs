/*
 * Edits the product groups (SKU sets) for the filter's date and country. LoadData fetches the
 * groups, their detail rows and the product tree, and fills each group's id list by matching
 * details to products. Adding, reordering, selecting and deleting all act on CurrentIndex in the
 * in-memory list. SaveData then writes each dirty group and, if its ids changed, its detail XML.
 * CopySku clones the current M3's groups to other M3s at another date and gives clashing names a
 * numbered copy suffix. LoadData must run before the other members, because they read the list it
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using BLToolkit.EditableObjects;
using DevExpress.XtraEditors;
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.View;

namespace SyraRix.Reports.MorningMeeting.Controller
{
	public class ProductGroupController : BaseSKUConfigController, IProductGroupController
	{
		#region PrivateMembers 

		private readonly IProductGroupView _productGroupView;
		/// <summary>
		/// This is the group at CurrentIndex, kept in step by SetCurrentIndex and
		/// SetSelectedIdList, and null when the index is out of range.
		/// </summary>
		private ProductGroupModel _currentProductGroup;
		/// <summary>
		/// Stays null until LoadData runs; list position is the display order, and SwapItems and
		/// AddSkuGroup keep SortOrder in line with it.
		/// </summary>
		private List<ProductGroupModel> _productGroups;
		private List<ProductGroupDetailModel> _productGroupDetails;

		#endregion

		#region Construct/Destruct 

		public ProductGroupController(IProductGroupView view)
			: base(view)
		{
			_productGroupView = ((IProductGroupView)GetView());
		}

		#endregion

		#region Properties 

		public ProductGroupModel CurrentProductGroup 
		{ 
			get { return _currentProductGroup; }
			set
			{
				_currentProductGroup = value;
			}
		}

		public List<ProductGroupModel> ProductGroups
		{
			get { return _productGroups; }
		}

		#endregion

		#region Public methods 

		protected override SyraRix.Core.Common.View.IView CreateView()
		{
			return _productGroupView ?? new ProductGroupView();
		}
		public override void LoadData(bool reload = false)
		{
			Products = DataProvider.GetProductList(FilterController.CurrentCountry.Id, true);
			_productGroups = DataProvider.GetProductGroups(FilterController.Date, FilterController.CurrentCountry.Id);
			_productGroupDetails = DataProvider.GetProductGroupsDetail(FilterController.Date, FilterController.CurrentCountry.Id);
			// For each group, detail rows with the same SKUGroupId select product tree entries
			// whose ItemId and Level both match, and each entry's tree Id is added to the group; a
			// detail that matches no product adds nothing.
			for (int i = 0; i < _productGroups.Count; i++)
			{
				var lProductGroup = _productGroups[i];
				var lGroupDetails = _productGroupDetails.Where(item => item.SKUGroupId == lProductGroup.SKUGroupId).ToList();
				foreach (var lGroupDetail in lGroupDetails)
				{
					var lItems = Products.Where(item => item.ItemId == lGroupDetail.ItemId && item.Level == lGroupDetail.Level).ToList();
					foreach (var lItem in lItems)
					{
						lProductGroup.AddIdToList(lItem.Id);
					}
				}
			}
			if (reload)
			{
				_productGroupView.RefreshData();
			}
			base.LoadData(reload);
		}

		public override void SaveData()
		{
			// Records whether any save reported a conflict, so the message and reload happen once,
			// after the loop.
			bool lIsConflict = false;
			foreach (var productGroup in ProductGroups)
			{
				if (productGroup.IsDirty)
				{
					bool lSaveConflict;
					// A result of 0 means success; detail XML is written only after the header
					// saves successfully and only if the id list changed.
					int lSet = DataProvider.SetProductGroup(FilterController.Date, productGroup, out lSaveConflict);
					//сохранение детальной инфорации
					if (lSet == 0 && productGroup.IsIdListModified)
					{
						SqlXml sqlXml = GetSelectedSkuXml(productGroup.IdList);
						lSet = DataProvider.SetProductGroupDetails(productGroup.SKUGroupId, sqlXml);
					}
					// A group is marked clean only when every write returned 0, so a failed group
					// stays dirty and is saved again next time.
					if (lSet == 0)
					{
						productGroup.AcceptChanges();
					}
					lIsConflict = lIsConflict || lSaveConflict;
				}
			}
		    if (lIsConflict)
			{
				XtraMessageBox.Show("Порядок следования наборов был изменен другими пользователями", "Настройка продуктов", MessageBoxButtons.OK,
				                    MessageBoxIcon.Asterisk);
				// The reload fetches the groups again and refreshes the view.
				LoadData(true);
			}
			base.SaveData();
		}

		public override List<int> GetCurrentIdList()
		{
			// An out-of-range index, including -1 for no selection, returns an empty list instead
			// of throwing.
			if (CurrentIndex < 0 || CurrentIndex >= _productGroups.Count)
			{
				return new List<int>();
			}
			return _productGroups[CurrentIndex].IdList;
		}

		#endregion

		#region Protected methods 

		protected override void SetCurrentIndex(int value)
		{
			base.SetCurrentIndex(value);
			if (IsCurrentSkuGroup())
			{
				_currentProductGroup = _productGroups[CurrentIndex];
			}
			else
			{
				_currentProductGroup = null;
			}
		}

		#endregion

		#region Implementation ISkuGroupController 

		public override void AddSkuGroup()
		{
			base.AddSkuGroup();
			// New groups get a negative SKUGroupId and SetId from decrementing counters;
			// DeleteSkuGroup only calls the database for positive ids.
			var productGroup = EditableObject<ProductGroupModel>.CreateInstance();
			productGroup.ListType = FilterController.CurrentListTypeItem.Id;
			productGroup.CountryId = FilterController.CurrentCountry.Id;
			productGroup.M3Id = FilterController.CurrentM3.Id;
			productGroup.SKUGroupId = SKUGroupIdCounter--;
			productGroup.SKUGroupName = "Новая цель";
			productGroup.SetId = SetIdCounter--;
			productGroup.ChannelMask = 0;
			// The new group goes after the current maximum: orders 3, 7 and 5 give 8, and an empty
			// list starts at 1.
			productGroup.SortOrder = _productGroups.Count == 0 ? 1 : _productGroups.Max(g => g.SortOrder) + 1;
			_productGroups.Add(productGroup);
			// Setting CurrentIndex selects the new last entry and, through SetCurrentIndex, makes
			// it the current group.
			CurrentIndex = _productGroups.Count - 1;
		}

		public override int DeleteSkuGroup()
		{
			if (!IsCurrentSkuGroup())
			{
				// -100 means nothing is selected.
				return -100;
			}
			var productGroup = _productGroups[CurrentIndex];
			var set = 0;
			// For an unsaved group (id not positive), set stays 0 and the database is not called.
			if (productGroup.SKUGroupId > 0)
			{
				set = DataProvider.DeleteProductGroup(productGroup.SKUGroupId, false);
			}
			// Codes -1, -11 and -12 mean the current month already has data. The message names
			// which kind, and only Yes repeats the delete with the force flag; No returns the code
			// unchanged.
			if (set == -1 || set == -11 || set == -12)
			{
				var existing = "подсчитанные факты или введены планы";
				if (set == -11)
				{
					existing = "Рейтинги";
				}
				if (set == -12)
				{
					existing = "подсчитанные факты или введены планы и заполнены Рейтинги";
				}
				if (XtraMessageBox.Show(string.Format("Существуют {0} за текущий месяц по набору.\n Вы действительно хотите удалить СКЮ и его показатели в текущем месяце?", existing), "Предупреждение", MessageBoxButtons.YesNo,
				                        MessageBoxIcon.Exclamation) == DialogResult.Yes)
				{
					set = DataProvider.DeleteProductGroup(productGroup.SKUGroupId, true);
				}
				else
				{
					return set;
				}
			}

			// Codes -2, -22 and -24, which the forced call can also return, block the delete
			// because earlier months have data; the code is returned after the warning.
			if (set == -2 || set == -22 || set == -24)
			{
				XtraMessageBox.Show("Невозможно удалить СКЮ. Существуют подсчитанные факты или введены планы или заполнены Рейтинги за предыдущие месяцы.", "Предупреждение",
				       MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return set;
			}
			// Any other code, including 0, goes straight back to the caller.
			return set;
		}

		public override void SwapItems(int index1, int index2, bool isUp = false)
		{
			// The two entries swap places, and then only the entry that moved past its neighbour
			// gets a new SortOrder.
			ProductGroupModel pGroupFirst = _productGroups[index1];
			ProductGroupModel pGroupSecond = _productGroups[index2];
			_productGroups[index2] = pGroupFirst;
			_productGroups[index1] = pGroupSecond;
			// When moving down, the first item ends up at index2. It gets second + 1 if it is now
			// last or the next order is lower; otherwise it gets the midpoint. For example, orders
			// 10, 20, 30 with index1 0 and index2 1 become 20, 25, 30.
			if (!isUp)
			{
				if ((index2 + 1 > _productGroups.Count - 1) || (pGroupSecond.SortOrder > _productGroups[index2 + 1].SortOrder))
				{
					pGroupFirst.SortOrder = pGroupSecond.SortOrder + 1;
				}
				else
				{
					pGroupFirst.SortOrder = (pGroupSecond.SortOrder + _productGroups[index2 + 1].SortOrder) / 2;
				}
			}
			// Moving up works the same way in reverse: with 10, 20, 30, index1 1 and index2 2, the
			// item with 30 moves to index 1 and gets (20 + 10) / 2 = 15.
			if (isUp)
			{
				if ((index1 - 1 < 0) || (pGroupFirst.SortOrder < _productGroups[index1 - 1].SortOrder))
				{
					pGroupSecond.SortOrder = pGroupFirst.SortOrder - 1;
				}
				else
				{
					pGroupSecond.SortOrder = (pGroupFirst.SortOrder + _productGroups[index1 - 1].SortOrder) / 2;
				}
			}
		}

		public override string GetSelectedIdList()
		{
			if (CurrentIndex < 0 || CurrentIndex >= _productGroups.Count)
			{
				return string.Empty;
			}
			return _productGroups[CurrentIndex].SelectedIdList;
		}

		public override void SetSelectedIdList(string strIdList)
		{
			if (CurrentIndex < 0 || CurrentIndex >= _productGroups.Count)
			{
				return;
			}
			// Changing the selection also makes this group the current one.
			_currentProductGroup = _productGroups[CurrentIndex];
			_currentProductGroup.SelectedIdList = strIdList;
		}

		public override bool IsCurrentSkuGroup()
		{
			if (CurrentIndex < 0 || CurrentIndex >= _productGroups.Count)
			{
				return false;
			}
			return true;
		}

		private ProductGroupModel CopySkuGroup(ProductGroupModel productGroup, int m3Id)
		{
			// The copy takes its M3 from the argument but its list type and country from the
			// current filter. It sets SKUGroupId to -1 and SetId to -2, negative like the ids
			// AddSkuGroup gives.
			var group = EditableObject<ProductGroupModel>.CreateInstance();
			group.ListType = FilterController.CurrentListTypeItem.Id;
			group.CountryId = FilterController.CurrentCountry.Id;
			group.M3Id = m3Id;
			group.SKUGroupId = -1;
			group.SKUGroupName = productGroup.SKUGroupName;
			group.SetId = -2;
			group.ChannelMask = productGroup.ChannelMask;
			group.SortOrder = productGroup.SortOrder;
			group.SelectedIdList = productGroup.SelectedIdList;
			return group;
		}

		public override void CopySku(DateTime dateTo, List<string> staffIds)
		{
			// Only groups of the current M3 and list type are copied. Each staff id is parsed as
			// an int (a non-numeric id throws) and gets its own clone of every selected group.
			var selectedList = _productGroups.Where(g => g.M3Id == FilterController.CurrentM3.Id && g.ListType == FilterController.CurrentListTypeItem.Id).ToList();
			var listToCopy = new List<ProductGroupModel>();
			foreach (var staffId in staffIds)
			{
				var m3id = int.Parse(staffId);
				foreach (var item in selectedList)
				{
					listToCopy.Add(CopySkuGroup(item, m3id));
				}
			}
			// This check also renames clashing clones in place, so the names saved below already
			// carry the copy suffix.
			var checkConflicts = CheckConflictsBeforeCopy(dateTo, staffIds, listToCopy);
			if (checkConflicts != string.Empty)
			{
				var result = XtraMessageBox.Show(checkConflicts, "Копировать наборы", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				if (result == DialogResult.No)
				{
					return;
				}
			}
			var isConflict = false;
			foreach (var productGroup in listToCopy)
			{
				var result = DataProvider.SetProductGroup(dateTo, productGroup, out isConflict);
				// Each clone is saved at dateTo, and its details are written only if the header
				// save returned 0.
				if (result == 0)
				{
					SqlXml sqlXml = GetSelectedSkuXml(productGroup.IdList);
					DataProvider.SetProductGroupDetails(productGroup.SKUGroupId, sqlXml);
				}
			}
		}

		private string CheckConflictsBeforeCopy(DateTime dateTo, List<string> staffIds, List<ProductGroupModel> productGroups)
		{
			var message = "Для некоторых М3 наборы с таким названием уже существуют: \r\n";
			var counter = 0;
			foreach (var staffId in staffIds)
			{
				var m3Id = int.Parse(staffId);
				// First throws if the staff id is not in StaffTreeList.
				var lSubStr = "\t- для " + FilterController.StaffTreeList.First(s => s.Id == m3Id).Name + ": \r\n";
				var lProductGroups = productGroups.Where(g => g.M3Id == m3Id).ToList();
				var count = 0;
				foreach (var productGroup in lProductGroups)
				{
					// Names already in use for this M3 and date come from GetProductGroupsDoubles;
					// a clone clashes if GetSupposedName returns a different name.
					var lSupposedName = GetSupposedName(DataProvider.GetProductGroupsDoubles(dateTo, FilterController.CurrentCountry.Id, m3Id, productGroup.SKUGroupId, productGroup.SKUGroupName), productGroup.SKUGroupName);
					if (productGroup.SKUGroupName != lSupposedName)
					{
						lSubStr += "\t\t" + productGroup.SKUGroupName + "\r\n";
						productGroup.SKUGroupName = lSupposedName;
						count++;
					}
				}
				if (count > 0)
				{
					message += lSubStr;
					counter++;
				}
			}
			message += "\r\n Копировать все равно?";

			// An empty string means nothing was renamed, so CopySku does not ask the question.
			if (counter > 0)
			{
				return message;
			}
			return string.Empty;
		}

		private string GetSupposedName(List<string> list, string curName)
		{
			var msg = curName;
			var pattern = " - копия ({0})";
			var count = 0;
			// A name not yet in use is returned as it is; otherwise numbering starts at 1.
			if (list.Contains(msg))
			{
				count = 1;
			}
			else
			{
				return msg;
			}
			foreach (var item in list)
			{
				// Any listed name ending in the copy suffix raises the number to one past its own,
				// so existing suffix numbers 1 and 3 give (4). The part before the suffix is not
				// compared.
				if (Regex.IsMatch(item, string.Format(pattern, @"\([0-9]+\)")))
				{
					var match = Regex.Match(item, string.Format(pattern, @"\([0-9]+\)"), RegexOptions.RightToLeft);
					if (item.EndsWith(match.Value))
					{
						var num = int.Parse(Regex.Match(match.Value, "[0-9]+").Value);
						if (num >= count)
						{
							count = num + 1;
						}
					}
				}
			}
			if (count > 0)
			{
				msg += string.Format(pattern, count);
			}
			return msg;
		}

		private SqlXml GetSelectedSkuXml(List<int> selectedIdList)
		{
			var skus = new List<ProductTreeModel>();
			// An empty selection still produces an empty root element.
			if (selectedIdList.Count > 0)
			{
				skus.AddRange(Products.Where(product => selectedIdList.Contains(product.Id)));
			}
			var stream = new MemoryStream(10 * 1024);
			var xmlWriterSettings = new XmlWriterSettings
			{
				OmitXmlDeclaration = true
			};
			
			var writer = XmlWriter.Create(stream, xmlWriterSettings);
			// Writes a root element with one row per selected product, each holding lower-cased
			// item id and level elements.
			writer.WriteStartElement("root");
			foreach (var sku in skus)
			{
				writer.WriteStartElement("row");
				AddFullEndXmlElement(writer, SqlConstants.ItemIdFieldName.ToLower(), sku.ItemId);
				AddFullEndXmlElement(writer, SqlConstants.LevelFieldName.ToLower(), sku.Level);
				writer.WriteEndElement();
			}
			writer.WriteFullEndElement();
			writer.Flush();
			// Rewinding the stream lets SqlXml read the document from the start.
			stream.Position = 0;
			return new SqlXml(stream);
		}

		private static void AddFullEndXmlElement(XmlWriter writer, string nodeName, object nodeValue)
		{
			writer.WriteStartElement(nodeName);
			// A null or DBNull value gives an empty element; any other value is passed through
			// Convert.ToInt32 and written as an invariant-culture integer.
			if (nodeValue != null && nodeValue != DBNull.Value)
			{
				var valueAsInt = Convert.ToInt32(nodeValue);
				writer.WriteString(valueAsInt.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			writer.WriteEndElement();
		}

		#endregion
	}
}
