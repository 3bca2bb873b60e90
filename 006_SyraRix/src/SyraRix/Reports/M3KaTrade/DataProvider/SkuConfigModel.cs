/*
 * Holds one editable SKU group configuration on top of BaseEntity's id, name and change tracking.
 * It stores region, start date, row number, an editable flag and a list of member ids. Each setter
 * returns early when the value is unchanged and otherwise calls MakeModified. The id list has its
 * own changed flag as well, set on additions or replacement and cleared by Apply. SelectedIdList
 * rebuilds a comma-joined string from the sorted list on every read and parses a delimited string
 * back on write. Clone and Assign copy through the setters, and Equals compares base state, date,
 * region, row number and ids.
 */
using System;
using System.Collections.Generic;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.M3KaTrade.DataProvider
{
    public class SkuConfigModel : BaseEntity
    {
        private int _regionId;
        private DateTime _startDate;
        private double _groupRowNum;
        /// <summary>
        /// The list is sorted in place by several methods, so insertion order is not kept.
        /// </summary>
        private List<int> _idList = new List<int>();
        private String _selectedIdList = String.Empty;
        private bool _editable;
        /// <summary>
        /// Set only by AddIdToList and SetSelectedIdList. ClearIdList neither sets this flag nor
        /// calls MakeModified.
        /// </summary>
        private bool _isIdListModified;

        public SkuConfigModel(int id) : this(id, String.Empty)
        {
        }

        /// <summary>
        /// A new model starts with today's date, -1 for region and row number, not editable, and an
        /// empty id list.
        /// </summary>
        public SkuConfigModel(int id, string name)
            : base(id, name)
        {
            _startDate = DateTime.Today;
            _regionId = -1;
            _groupRowNum = -1;
            _editable = false;
            _selectedIdList = String.Empty;
            _isIdListModified = false;
        }

        /// <summary>
        /// Adding an id that is already present changes nothing and does not mark the model
        /// modified.
        /// </summary>
        public void AddIdToList(int id)
        {
            if (!_idList.Contains(id))
            {
                _idList.Add(id);
                _isIdListModified = true;
                MakeModified();
            }
        }

        public void ClearIdList()
        {
            _idList.Clear();
            _selectedIdList = String.Empty;
        }

        /// <summary>
        /// Sorts both lists in place, so the caller's list is reordered as a side effect. For
        /// example, [3,1] and [1,3] compare equal after sorting, while lists of different lengths
        /// return false before any sort.
        /// </summary>
        public Boolean EqualsIdList(List<int> idList)
        {
            if (_idList.Count != idList.Count)
            {
                return false;
            }
            idList.Sort();
            _idList.Sort();
            for (int i = 0; i < _idList.Count; i++)
            {
                if (_idList[i] != idList[i])
                {
                    return false;
                }
            }
            return true;
        }

        public int RegionId
        {
            get { return GetRegionId(); }
            set { SetRegionId(value); }
        }

        public DateTime StartDate
        {
            get { return GetStartDate(); }
            set { SetStartDate(value); }
        }

        public double GroupRowNum
        {
            get { return GetGroupRowNum(); }
            set { SetGroupRowNum(value); }
        }

        public bool Editable
        {
            get { return GetEditable(); }
            set { SetEditable(value); }
        }

        public String SelectedIdList
        {
            get { return GetSelectedIdList(); }
            set { SetSelectedIdList(value);}
        }

        public int GetRegionId()
        {
            return _regionId;
        }

        public void SetRegionId(int regionId)
        {
            if (Object.Equals(regionId, _regionId))
            {
                return;
            }
            _regionId = regionId;
            MakeModified();
        }

        public DateTime GetStartDate()
        {
            return _startDate;
        }

        public void SetStartDate(DateTime startDate)
        {
            if (Object.Equals(startDate, _startDate))
            {
                return;
            }
            _startDate = startDate;
            MakeModified();
        }

        public double GetGroupRowNum()
        {
            return _groupRowNum;
        }

        public void SetGroupRowNum(double groupRowNum)
        {
            if (Object.Equals(groupRowNum, _groupRowNum))
            {
                return;
            }
            _groupRowNum = groupRowNum;
            MakeModified();
        }

        public bool GetEditable()
        {
            return _editable;
        }

        public void SetEditable(bool editable)
        {
            if (Object.Equals(editable, _editable))
            {
                return;
            }
            _editable = editable;
            MakeModified();
        }

        /// <summary>
        /// Rebuilds the string on each call. For example, ids 5,2,9 sort to 2,5,9, concatenate to
        /// ",2,5,9", and the TrimStart leaves "2,5,9"; an empty list gives an empty string.
        /// </summary>
        public String GetSelectedIdList()
        {
            _idList.Sort();
            _selectedIdList = String.Empty;
            for (int i = 0; i < _idList.Count; i++)
            {
                _selectedIdList += "," + _idList[i];
            }
            _selectedIdList = _selectedIdList.TrimStart(',');
            return _selectedIdList;
        }

        /// <summary>
        /// A null argument throws at Split. Parsed ids are not de-duplicated, unlike AddIdToList.
        /// </summary>
        public void SetSelectedIdList(String strIdList)
        {
            String[] separatedStrList = strIdList.Split(SqlConstants.DELIMITER_ID_LIST.ToCharArray());
            List<int> idList = new List<int>(separatedStrList.Length);
            // Split of an empty string yields one empty element, so this test keeps an empty input
            // from adding a converted entry.
            if (strIdList != "")
            {
                for (int i = 0; i < separatedStrList.Length; i++)
                {
                    idList.Add(ConvertEx.ToInt(separatedStrList[i]));
                }
            }
            idList.Sort();
            _idList.Sort();
            // An unchanged set of ids returns early, so neither flag is touched.
            if(EqualsIdList(idList))
            {
                return;
            }
            _idList.Clear();
            _idList.AddRange(idList);
            _isIdListModified = true;
            // Refreshes the cached _selectedIdList field; the return value is discarded.
            GetSelectedIdList(); // update selected id list string
            MakeModified();
        }
        /// <summary>
        /// Clears the id-list flag before the base Apply runs.
        /// </summary>
        public override bool Apply()
        {
            _isIdListModified = false;
            return base.Apply();
        }

        public override BaseEntity Clone()
        {
            // Only the id goes through the constructor; Assign copies everything else.
            SkuConfigModel clonedSkuConfig = new SkuConfigModel(Id);
            clonedSkuConfig.Assign(this);
            return clonedSkuConfig;
        }

        /// <summary>
        /// Returns false and copies nothing for other entity types. Because the setters and
        /// AddIdToList are used, the target is marked modified for each value that differs and for
        /// any id added. The base fields are copied last.
        /// </summary>
        public override bool Assign(BaseEntity entity)
        {
            if (!(entity is SkuConfigModel))
            {
                return false;
            }
            SkuConfigModel skuConfig = (SkuConfigModel)entity;
            SetStartDate(skuConfig.GetStartDate());
            SetRegionId(skuConfig.GetRegionId());
            SetGroupRowNum(skuConfig.GetGroupRowNum());
            SetEditable(skuConfig.GetEditable());
            _idList.Clear();
            for (int i = 0; i < skuConfig._idList.Count; i++)
            {
                AddIdToList(skuConfig._idList[i]);
            }
            return base.Assign(entity);
        }

        /// <summary>
        /// Editable and the id-list flag are not compared. The EqualsIdList call sorts both models'
        /// id lists.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            if (!(obj is SkuConfigModel))
            {
                return false;
            }
            SkuConfigModel orderDiscountPeriod = (SkuConfigModel)obj;
            Boolean result = base.Equals(obj) &&
                   Object.Equals(_startDate, orderDiscountPeriod._startDate) &&
                   Object.Equals(_regionId, orderDiscountPeriod._regionId) &&
                   Object.Equals(_groupRowNum, orderDiscountPeriod._groupRowNum) &&
                   EqualsIdList(orderDiscountPeriod._idList);
            return result;
        }

        /// <summary>
        /// Only the base hash is used, so the extra fields compared in Equals do not affect it.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }

        public Boolean IsIdListModified()
        {
            return _isIdListModified;
        }
    }
}
