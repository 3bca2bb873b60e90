/*
 * Backs a SKU list screen. It loads SKU list items for the filter's date and country, links each
 * item to level-2 product tree nodes whose ItemId matches its ProductCnId, and writes changed
 * items back. A current item follows CurrentIndex. New groups get negative ids from counters kept
 * in the base class, deletion asks the user before removing stored facts, and the current M3's
 * items can be copied to other staff for another date. Reordering swaps list positions and adjusts
 * SortOrder. Most members read _skuListItems, which stays null until LoadData fills it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.Utils;
using SyraRix.Reports.MorningMeeting.View;
using SyraRix.Reports.MorningMeeting.Model;

using SyraRix.Core.Common.Controller;
using SyraRix.Core.Common.View;

using SyraRix.Context;

using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace SyraRix.Reports.MorningMeeting.Controller
{
    public class SKUListController : BaseSKUConfigController, ISKUListController
    {
        #region Members

        #region Private

        private ISKUListView _skuListView = null;
        private SKUListItemModel _currentSKUListItem;
        private List<SKUListItemModel> _skuListItems;

        #endregion

        #endregion

        #region Constructors

        public SKUListController(ISKUListView view)
            : base(view)
        {
            // Takes the view back from the base class, so the instance held there is the one
            // LoadData refreshes.
            _skuListView = (ISKUListView)GetView();
            FilterView.ListType = ListTypeEnum.SKUList;
        }

        #endregion

        #region ISkuListController Members

        public SKUListItemModel CurrentSKUListItem
        {
            get { return _currentSKUListItem; }
        }

        public List<SKUListItemModel> SKUListItems
        {
            get { return _skuListItems; }
        }

        #endregion

        #region Override Members

        #region Protected

        protected override IView CreateView()
        {
            // _skuListView is null until the constructor body assigns it, so any call made before
            // then gets a new SKUListView.
            return _skuListView ?? new SKUListView();
        }

        #endregion //Protected

        #region Public
        
        public override void LoadData(bool reload = false)
        {
            // Products must be loaded before the loop below, which matches each item against it
            // and is read again by SaveData and CopySku.
            Products = DataProvider.GetProductList(FilterController.CurrentCountry.Id,false);
            _skuListItems = DataProvider.GetSkuListItems(FilterController.Date, FilterController.CurrentCountry.Id);
            for (int i = 0; i < _skuListItems.Count; i++)
            {
                SKUListItemModel lSKUItem = _skuListItems[i];
                // Example: an item with ProductCnId 15 collects the Id of every level-2 node whose
                // ItemId is 15. The null check keeps nodes without an ItemId out, even when
                // ProductCnId is 0 and GetValueOrDefault also gives 0.
                List<ProductTreeModel> tempList = Products.Where(
                    item => { int? _itemId = item.ItemId; int gProductCnId = lSKUItem.ProductCnId; return ((_itemId.GetValueOrDefault() == gProductCnId) && (_itemId != null) && item.Level == 2); }).ToList();
                foreach (ProductTreeModel product in tempList)
                {
                    lSKUItem.AddIdToList(product.Id);
                }
            }
            // The view is refreshed only on reload, after the items have been rebuilt and before
            // the base class finishes loading.
            if (reload)
            {
                _skuListView.RefreshData();
            }
            base.LoadData(reload);
        }

        public override void SaveData()
        {
            List<ProductTreeModel> tempList;
            foreach (SKUListItemModel skuItem in _skuListItems)
            {
                // Only dirty items are sent to the database.
                if (skuItem.IsDirty)
                {
                    List<int> IdList = skuItem.IdList;
                    // Set ProductCnId
                    if (IdList.Count > 0)
                    {
                        // ProductCnId becomes the ItemId of the first node, in Products order,
                        // whose Id is in IdList. For example, IdList [7] and node 7 with ItemId 15
                        // give 15, while a null ItemId gives -1. If no node matches, the old value
                        // stays.
                        tempList = new List<ProductTreeModel>();
                        tempList.AddRange(Products.Where(product => IdList.Contains(product.Id)));
                        if (tempList.Count > 0)
                            skuItem.ProductCnId = tempList[0].ItemId ?? -1;
                    }
                    // Save changes
                    int result = DataProvider.SetSkuListItem(FilterController.Date, skuItem);
                    // Changes are accepted only on result 0; any other result leaves the item
                    // dirty, so the next SaveData sends it again.
                    if (result==0)
                    {
                        skuItem.AcceptChanges();
                    }
                }
            }
            base.SaveData();
        }

        protected override void SetCurrentIndex(int value)
        {
            base.SetCurrentIndex(value);

            // The base call stores the index first, and the current item is then read from it. It
            // is null when the index is outside the list.
            if (IsCurrentSkuGroup())
            {
                _currentSKUListItem = _skuListItems[CurrentIndex];
            }
            else
            {
                _currentSKUListItem = null;
            }
        }

        public override bool IsCurrentSkuGroup()
        {
            // Valid indexes run from 0 to Count - 1. An empty list therefore never has a current
            // item.
            if (CurrentIndex < 0 || CurrentIndex >= _skuListItems.Count)
            {
                return false;
            }
            return true;
        }

        private SKUListItemModel CopySkuGroup(SKUListItemModel skuItem, int m3Id)
        {
            // The copy gets the target staff id and SKUGroupId -1 and SetId -2, the same negative
            // ids that mark unsaved items, while name, channels, order, selection and ProductCnId
            // come from the source.
            SKUListItemModel aSkuListItem = SKUListItemModel.CreateInstance();
            aSkuListItem.ListType = FilterController.CurrentListTypeItem.Id;
            aSkuListItem.CountryId = FilterController.CurrentCountry.Id;
            aSkuListItem.M3Id = m3Id;
            aSkuListItem.SKUGroupId = -1;
            aSkuListItem.SKUGroupName = skuItem.SKUGroupName;
            aSkuListItem.SetId = -2;
            aSkuListItem.ChannelMask = skuItem.ChannelMask;
            aSkuListItem.SortOrder = skuItem.SortOrder;
            aSkuListItem.SelectedIdList = skuItem.SelectedIdList;
            aSkuListItem.ProductCnId = skuItem.ProductCnId;
            aSkuListItem.IsInPackage = skuItem.IsInPackage;
            return aSkuListItem;
        }

        public override void CopySku(DateTime dateTo, List<string> staffIds)
        {
            // Only items of the current M3 and the current list type are copied.
            List<SKUListItemModel> currSkuItemList = _skuListItems.Where(g => g.M3Id == FilterController.CurrentM3.Id &&
                g.ListType == FilterController.CurrentListTypeItem.Id).ToList();
            foreach (string strM3Id in staffIds)
            {
                // int.Parse throws on a staff id that is not a whole number, and copies made for
                // earlier ids stay written.
                int m3Id = int.Parse(strM3Id);
                foreach (SKUListItemModel skuItem in currSkuItemList)
                {
                    SKUListItemModel aSkuListItem = CopySkuGroup(skuItem, m3Id);
                    // Set ProductCnId
                    List<int> IdList = aSkuListItem.IdList;
                    // ProductCnId is derived as in SaveData, from the copy's IdList.
                    if (IdList.Count > 0)
                    {
                        List<ProductTreeModel> tempList = new List<ProductTreeModel>();
                        tempList.AddRange(Products.Where(product => IdList.Contains(product.Id)));
                        if (tempList.Count > 0)
                            aSkuListItem.ProductCnId = tempList[0].ItemId ?? -1;
                    }
                    // The result is not checked, and copies are written for dateTo without being
                    // added to _skuListItems.
                    DataProvider.SetSkuListItem(dateTo, aSkuListItem);
                }
            }
        }

        public override List<int> GetCurrentIdList()
        {
            // Returns an empty list when there is no current item, so callers need not check the
            // index.
            if (CurrentIndex < 0 || CurrentIndex >= _skuListItems.Count)
            {
                return new List<int>();
            }
            return _skuListItems[CurrentIndex].IdList;
        }

        public override string GetSelectedIdList()
        {
            // Reads the item chosen in SetCurrentIndex.
            return _currentSKUListItem.SelectedIdList;
        }

        public override void SetSelectedIdList(string strIdList)
        {
            _currentSKUListItem.SelectedIdList = strIdList;
        }

        public override void AddSkuGroup()
        {
            base.AddSkuGroup();
            SKUListItemModel item = SKUListItemModel.CreateInstance();
            item.ListType = FilterController.CurrentListTypeItem.Id;
            item.CountryId = FilterController.CurrentCountry.Id;
            item.M3Id = FilterController.CurrentM3.Id;
            // The counters are decremented after each use, so every new group gets its own
            // negative id until it is saved.
            item.SKUGroupId = SKUGroupIdCounter--;
            item.SKUGroupName = "Новая цель";
            item.SetId = SetIdCounter--;
            item.ChannelMask = 0;
            item.ProductCnId = -1;
            // New items sort after all others. For example, a highest SortOrder of 7 gives 8, and
            // an empty list gives 1.
            item.SortOrder = (_skuListItems.Count == 0) ? 1 : _skuListItems.Max(g => g.SortOrder) + 1;
            _skuListItems.Add(item);
            // Makes the new item the current one.
            CurrentIndex = _skuListItems.Count - 1;
        }

        public override int DeleteSkuGroup()
        {
            // -100 means no current item. Otherwise the result is 0 on success or a code from
            // DataProvider.
            if (!IsCurrentSkuGroup())
                return -100;
            
            SKUListItemModel item = _skuListItems[CurrentIndex];
            int result = 0;
            int skuID = item.SKUGroupId;
            // Find out whether SKU is used
            if (skuID > 0)
            {
                // Items with a non-positive id were never stored, so result stays 0 and no
                // database call is made. The item is not removed from _skuListItems here.
                result = DataProvider.DeleteSkuListItem(item.SKUGroupId, false);
            }
            if (result < 0)
            {
                // A negative result means stored facts or plans exist, so the user must confirm
                // before they are deleted as well.
                DialogResult dr = XtraMessageBox.Show("Существуют подсчитанные факты или введены планы на месяц.\n Вы действительно хотите удалить СКЮ и его факты в текущем месяце?",
                        "Предупреждение",
                                 MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dr == System.Windows.Forms.DialogResult.Yes)
                {
                    result = DataProvider.DeleteSkuListItem(item.SKUGroupId,true);
                }
                else
                {
                    // Declining returns the negative code without deleting anything.
                    return result;
                }
            }
            // Any nonzero result left at this point, including one from the forced delete, is
            // reported as a failure.
            if (result != 0)
            {
                XtraMessageBox.Show("Невозможно удалить СКЮ. Существуют подсчитанные факты или введены планы на месяц.",
                        "Предупреждение",
                                 MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return result;
            }
            return result;
        }

        public override void SwapItems(int index1, int index2, bool isUp = false)
        {
            // Items at the two indexes trade places first, so the neighbour reads below see the
            // list after the swap. With isUp item2 (now at index1) gets a new SortOrder, and
            // otherwise item1 (now at index2) does. The other item keeps its value unless there is
            // no free value between the neighbours, in which case the two items trade SortOrders.
            SKUListItemModel item1 = _skuListItems[index1];
            SKUListItemModel item2 = _skuListItems[index2];
            // Swap collection list
            _skuListItems[index2] = item1;
            _skuListItems[index1] = item2;
                        
            // Swap SortOrder
            if (isUp)
            {
                // Example: neighbour above at 2, item1 at 6 gives item2 4. With neighbour 2, item1
                // 3 and item2 5 there is no gap, so the items trade values (item2 3, item1 5). At
                // index 0, item2 gets item1 - 1.
                if ((index1 - 1) >= 0 && item1.SortOrder > _skuListItems[index1 - 1].SortOrder + 1)
                    item2.SortOrder = (item1.SortOrder + _skuListItems[index1 - 1].SortOrder) / 2;
                else if ((index1 - 1) >= 0 && item1.SortOrder >= _skuListItems[index1 - 1].SortOrder && item2.SortOrder > item1.SortOrder)
                {
                    int sortOrder = item1.SortOrder;
                    item1.SortOrder = item2.SortOrder;
                    item2.SortOrder = sortOrder;
                }
                else
                    item2.SortOrder = (item1.SortOrder - 1);
            }
            else
            {
                // Moving down puts item1 between item2's SortOrder and the one below index2, or at
                // item2.SortOrder + 1 if that slot is missing or out of order. When no value lies
                // between them (4 and 5), the two items trade SortOrders instead.
                if ((index2 + 1) <= (_skuListItems.Count - 1) && item2.SortOrder + 1 < _skuListItems[index2 + 1].SortOrder)
                    item1.SortOrder = (item2.SortOrder + _skuListItems[index2 + 1].SortOrder) / 2;
                else if ((index2 + 1) <= (_skuListItems.Count - 1) && item2.SortOrder <= _skuListItems[index2 + 1].SortOrder && item1.SortOrder < item2.SortOrder)
                {
                    // Example: item2 at 4 and the next item at 10 give item1 7. With 4 and 5 and
                    // item1 at 3, the items trade values (item2 3, item1 4).
                    int sortOrder = item2.SortOrder;
                    item2.SortOrder = item1.SortOrder;
                    item1.SortOrder = sortOrder;
                }
                else
                    item1.SortOrder = (item2.SortOrder + 1);
            }
        }
        #endregion

        #endregion
    }
}
