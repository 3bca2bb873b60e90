/*
 * Holds one aim's settings as a mutable record whose fields line up with the arguments of
 * DataProvider.UpdateAim, plus a selection string, a selection XML and a record state. The copy
 * constructor and Copy duplicate every field and share the SqlXml reference. Equals compares field
 * values but skips SelectedXmlList and State.
 */
using System;
using Ixvonex.Reports.BaseReportControl.Utility;
using System.Data.SqlTypes;

namespace SyraRix.Reports.MPTemplates
{
    public class DataTransferObjectAim
    {
        public Int32 Id { get; set; }
        public String Name { get; set; }
        public Int32 Type { get; set; }
        public Boolean IsUseAimValue { get; set; }
        public Boolean IsAccPerfOfTargetVal { get; set; }
        public Int32 FactCalcWay { get; set; }
        public Int32 FactCalcPeriod { get; set; }
        public Boolean IsUsedInCalculations { get; set; }
        public Boolean IsInReverseExecution { get; set; }
        public Boolean IsPeriodCalc { get; set; }

        public String SelectedIdList { get; set; }
        public System.Data.SqlTypes.SqlXml SelectedXmlList { get; set; }
        public AimRecordState State { get; set; }

        /// <summary>
        /// The defaults describe a blank aim. Id is -1, which DataProvider sends as DBNull, both
        /// strings are empty, and IsPeriodCalc is the only flag set to true.
        /// </summary>
        public DataTransferObjectAim()
        {
            Id = -1;
            Name = String.Empty;
            Type = 0;
            SelectedIdList = String.Empty;
            SelectedXmlList = null;
            IsUsedInCalculations = false;
            IsInReverseExecution = false;
            IsUseAimValue = false;
            IsAccPerfOfTargetVal = false;
            IsPeriodCalc = true;
            FactCalcPeriod = 0;
            FactCalcWay = 0;
            State = AimRecordState.Unknown;
        }

        /// <summary>
        /// Both other and its SelectedIdList must be non-null, since String.Copy throws
        /// ArgumentNullException on null. Name is taken by reference rather than copied.
        /// </summary>
        public DataTransferObjectAim(DataTransferObjectAim other)
        {
            Id = other.Id;
            Name = other.Name;
            Type = other.Type;
            SelectedIdList = String.Copy(other.SelectedIdList);
            SelectedXmlList = other.SelectedXmlList;
            IsUsedInCalculations = other.IsUsedInCalculations;
            IsInReverseExecution = other.IsInReverseExecution;
            IsUseAimValue = other.IsUseAimValue;
            IsAccPerfOfTargetVal = other.IsAccPerfOfTargetVal;
            IsPeriodCalc = other.IsPeriodCalc;
            FactCalcPeriod = other.FactCalcPeriod;
            FactCalcWay = other.FactCalcWay;
            State = other.State;
        }

        /// <summary>
        /// Overwrites this instance in place. Unlike the copy constructor, it also passes Name
        /// through String.Copy, so a null Name in other throws as well.
        /// </summary>
        public void Copy(DataTransferObjectAim other)
        {
            Id = other.Id;
            Name = String.Copy(other.Name);
            Type = other.Type;
            SelectedIdList = String.Copy(other.SelectedIdList);
            SelectedXmlList = other.SelectedXmlList;
            IsUsedInCalculations = other.IsUsedInCalculations;
            IsInReverseExecution = other.IsInReverseExecution;
            IsUseAimValue = other.IsUseAimValue;
            IsAccPerfOfTargetVal = other.IsAccPerfOfTargetVal;
            IsPeriodCalc = other.IsPeriodCalc;
            FactCalcPeriod = other.FactCalcPeriod;
            FactCalcWay = other.FactCalcWay;
            State = other.State;
        }

        /// <summary>
        /// This is not an override of Object.Equals, so Equals(object) and hash-based collections
        /// still compare references. Two aims that differ only in SelectedXmlList or State count as
        /// equal.
        /// </summary>
        public Boolean Equals(DataTransferObjectAim other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return
                Id == other.Id &&
                Name == other.Name &&
                Type == other.Type &&
                SelectedIdList == other.SelectedIdList &&
                IsUsedInCalculations == other.IsUsedInCalculations &&
                IsInReverseExecution == other.IsInReverseExecution &&
                IsUseAimValue == other.IsUseAimValue &&
                IsAccPerfOfTargetVal == other.IsAccPerfOfTargetVal &&
                IsPeriodCalc == other.IsPeriodCalc &&
                FactCalcPeriod == other.FactCalcPeriod &&
                FactCalcWay == other.FactCalcWay;
        }
    }
}
