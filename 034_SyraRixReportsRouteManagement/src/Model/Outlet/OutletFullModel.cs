/*
 * Holds per-outlet report figures keyed by a long id (type name, category, sale volume, average
 * visit and shipment counts, average SKU and strike rate) and keeps a ready-made multi-line text
 * of them in FullInfo. Each figure setter, and the AllowHtmlText and ColorForText setters, returns
 * early on an equal value; otherwise it stores the value, rounding most decimals, and rebuilds the
 * text through UpdateFullInfo. AllowHtmlText chooses between plain newlines and <br> breaks, with
 * each value wrapped in a color tag built from ColorForText. None of these setters call
 * MakeModified, and FullInfo stays empty until the first setter that changes something.
 */
namespace SyraRix.Reports.RouteManagement.Model.Outlet
{
    using System;

    using SyraRix.Core.Common.Model;

    [Serializable]
    public class OutletFullModel : UpdatableParentModel, IOutletFullModel
    {
        #region Constants and Fields

        /// <summary>
        /// The _id.
        /// </summary>
        private long _id;

        /// <summary>
        /// The _type name.
        /// </summary>
        private string _typeName;

        /// <summary>
        /// The _category.
        /// </summary>
        private string _category;

        /// <summary>
        /// Sale volume is stored rounded to three decimals and shown with the n3 format plus a unit
        /// label. The visit, shipment and strike-rate figures are stored at two decimals, while
        /// _averageSku keeps the value as given.
        /// </summary>
        private decimal? _saleVolume;
      
        private decimal? _avgVisitCount;

        private decimal? _avgShipmentCount;

        private decimal? _averageSku;
        
        private decimal? _strikeRate;
        
        /// <summary>
        /// Cached display text. Only UpdateFullInfo writes it, and the constructor leaves it empty.
        /// </summary>
        private string _fullInfo;

        /// <summary>
        /// The _is set html text.
        /// </summary>
        private bool _allowHtmlText;

        /// <summary>
        /// The _color str.
        /// </summary>
        private string _colorStr;        

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OutletFullModel"/> class.
        /// </summary>
        /// <param name="id">Id торговой точки
        /// </param>
        public OutletFullModel(long id)
        {
            this._id = id;
            this._typeName = string.Empty;
            this._category = string.Empty;
            // Figures start at zero rather than null, so the first rebuild of the text shows zero
            // for anything not yet set, for example 0.000 for sale volume under a culture that
            // uses a dot as the decimal separator.
            this._saleVolume = 0;
            this._avgVisitCount = 0;
            this._avgShipmentCount = 0;
            this._averageSku = 0;
            this._strikeRate = 0;
            // UpdateFullInfo is not called here, so FullInfo remains empty until a setter changes
            // a value.
            this._fullInfo = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutletFullModel"/> class.
        /// </summary>
        /// <param name="parentModel">
        /// The parent model.
        /// </param>
        public OutletFullModel(IUpdatableParentModel parentModel)
            : this(0)
        {
            // Chains to the constructor with id 0, then links the parent model.
            this.SetParentModel(parentModel);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Allow display color for text
        /// </summary>
        public bool AllowHtmlText
        {
            get
            {
                return this._allowHtmlText;
            }

            set
            {
                // An unchanged flag skips the rebuild. A change rebuilds the whole text in the
                // other line-break and tag style.
                if (value == _allowHtmlText)
                {
                    return;
                }

                this._allowHtmlText = value;

                this.UpdateFullInfo();
            }
        }

        /// <summary>
        /// color for output
        /// </summary>
        public string ColorForText
        {
            get
            {
                return this._colorStr;
            }

            set
            {
                // ColorForText starts null, so a tag built before a color is set reads <color=>
                // with nothing after the equals sign; setting a color rebuilds the text with it.
                if (value == this._colorStr)
                {
                    return;
                }

                this._colorStr = value;
                this.UpdateFullInfo();
            }
        }

        /// <summary>
        /// Color tag
        /// </summary>
        private string ColorTag
        {
            get
            {
                // Concatenated fresh on each read, so it always reflects the current ColorForText.
                return "<color=" + this.ColorForText + ">";
            }
        }

        /// <summary>
        /// Color tag end
        /// </summary>
        private string ColorTagEnd
        {
            get
            {
                return "</color>";
            }
        }

        public long Id
        {
            get
            {
                return this._id;
            }

            set
            {
                // Changing the id neither rebuilds FullInfo nor calls MakeModified; the id does
                // not appear in the text.
                if (this._id.Equals(value))
                {
                    return;
                }

                this._id = value;
            }
        }

        public string FullInfo
        {
            get
            {
                return this._fullInfo;
            }
        }

        /// <summary>
        /// Обновление информации ТТ
        /// </summary>
        private void UpdateFullInfo()
        {
            // Builds seven label-value lines, each preceded by LineBreak, so the text starts with
            // a break. With AllowHtmlText each value is wrapped as <color=X>value</color>. A null
            // figure leaves its label with nothing after it; the SKU branch yields null, which
            // concatenation also turns into nothing. A sale volume of 12.5 prints as 12.500
            // through n3, while the average SKU has no format string and prints as stored, e.g.
            // 3.14159.
            this._fullInfo = this.LineBreak + "Тип ТТ: " + (this.AllowHtmlText ? this.ColorTag + this._typeName + this.ColorTagEnd : this._typeName)
                             + this.LineBreak + "Категория ТТ: " + (this.AllowHtmlText ? this.ColorTag + this._category + this.ColorTagEnd : this._category)
                             + this.LineBreak + "Объем продаж: " + (!this._saleVolume.HasValue ? string.Empty : (this.AllowHtmlText ? this.ColorTag + $"{this._saleVolume:n3} дал" + this.ColorTagEnd : $"{this._saleVolume:n3} дал"))
                             + this.LineBreak + "Среднее к-во отгрузок: " + (!this._avgShipmentCount.HasValue ? string.Empty : (this.AllowHtmlText ? this.ColorTag + $"{this._avgShipmentCount:n2}" + this.ColorTagEnd : $"{this._avgShipmentCount:n2}"))
                             + this.LineBreak + "Среднее к-во визитов: " + (!this._avgVisitCount.HasValue ? string.Empty : (this.AllowHtmlText ? this.ColorTag + $"{this._avgVisitCount:n2}" + this.ColorTagEnd : $"{this._avgVisitCount:n2}"))
                             + this.LineBreak + "Среднее СКЮ: " + (!this._averageSku.HasValue ? null : (this.AllowHtmlText ? this.ColorTag + $"{this._averageSku}" + this.ColorTagEnd : $"{this._averageSku}"))
                             + this.LineBreak + "StrikeRate (4 нед.): " + (!this._strikeRate.HasValue ? string.Empty : (this.AllowHtmlText ? this.ColorTag + $"{this._strikeRate:n2} %" + this.ColorTagEnd : $"{this._strikeRate:n2} %"));

        }

        /// <summary>
        /// Gets the line break.
        /// </summary>
        private string LineBreak
        {
            get
            {
                // Read once for each of the seven lines during a rebuild, so switching
                // AllowHtmlText changes every break at once.
                if (this.AllowHtmlText)
                {
                    return "<br>";
                }
                else
                {
                    return "\n";
                }
            }
        }

        #endregion
        #region Type methods
        public string GetTypeName()
        {
            return _typeName;
        }

        public void SetTypeName(string typeName)
        {
            // Compared with the static string.Equals, so a null current value or argument is
            // allowed; the same applies to SetCategory.
            if (string.Equals(_typeName, typeName))
            {
                return;
            }
            // Stored as given and shown verbatim in the rebuilt text, without trimming.
            _typeName = typeName;
            this.UpdateFullInfo();
        }

        /// <summary>
        /// The get category.
        /// </summary>
        /// <returns>
        /// </returns>
        public string GetCategory()
        {
            return _category;
        }

        /// <summary>
        /// The set category.
        /// </summary>
        /// <param name="category">
        /// The category.
        /// </param>
        public void SetCategory(string category)
        {
            if (string.Equals(this._category, category))
            {
                return;
            }
            _category = category;
            this.UpdateFullInfo();
        }
        #endregion
        #region Sale methods
        public decimal? GetSaleVolume()
        {
            return _saleVolume;
        }

        public void SetSaleVolume(decimal? saleVolume)
        {
            // The guard compares the unrounded argument with the stored rounded value. So with
            // 1.235 stored, passing 1.2345 is not equal and triggers a rebuild that stores 1.235
            // again.
            if (_saleVolume.Equals(saleVolume))
            {
                return;
            }

            if (saleVolume.HasValue)
            {
                // Midpoints round away from zero, e.g. 2.0005 becomes 2.001 and -2.0005 becomes
                // -2.001. A null clears the value, so its label shows nothing.
                _saleVolume = Decimal.Round(saleVolume.Value, 3, MidpointRounding.AwayFromZero);
            }
            else
            {
                _saleVolume = null;
            }
            
            this.UpdateFullInfo();
        }
        #endregion
        #region Visit count methods
        public decimal? GetAvgVisitCount()
        {
            return this._avgVisitCount;
        }

        public void SetAvgVisitCount(decimal? avgVisitCount)
        {
            if (this._avgVisitCount.Equals(avgVisitCount))
            {
                return;
            }
            
            if (avgVisitCount.HasValue)
            {
                // Two-decimal rounding away from zero, e.g. 4.125 becomes 4.13, shown with the n2
                // format.
                _avgVisitCount = Decimal.Round(avgVisitCount.Value, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                _avgVisitCount = null;
            }
            
            this.UpdateFullInfo();
        }
        #endregion
        #region Shipment count methods
        public decimal? GetAvgShipmentCount()
        {
            return _avgShipmentCount;
        }

        public void SetAvgShipmentCount(decimal? avgShipmentCount)
        {
            if (_avgShipmentCount.Equals(avgShipmentCount))
            {
                return;
            }

            if (avgShipmentCount.HasValue)
            {
                _avgShipmentCount = Decimal.Round(avgShipmentCount.Value, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                _avgShipmentCount = null;
            }
            
            this.UpdateFullInfo();
        }
        #endregion
        #region Sku methods
        public decimal? GetAverageSku()
        {
            return _averageSku;
        }

        public void SetAverageSku(decimal? averageSku)
        {
            if (_averageSku.Equals(averageSku))
            {
                return;
            }

            // Stored without rounding, unlike the other figures.
            _averageSku = averageSku;
            this.UpdateFullInfo();
        }
        #endregion
        #region Strike rate methods
        public decimal? GetStrikeRate()
        {
            return _strikeRate;
        }

        public void SetStrikeRate(decimal? strikeRate)
        {
            if (_strikeRate.Equals(strikeRate))
            {
                return;
            }

            if (strikeRate.HasValue)
            {
                // Rounded to two decimals, e.g. 33.335 becomes 33.34, and displayed with n2 and a
                // percent sign.
                _strikeRate = Decimal.Round(strikeRate.Value, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                _strikeRate = null;
            }
            
            this.UpdateFullInfo();
        }
        #endregion
    }
}
