namespace SyraRix.Reports.RouteManagement.Model.Outlet
{
    #region

    using System;
    using System.Globalization;

    using SyraRix.Core.Common.Model;

    #endregion

    /// <summary>
    /// The outlet sequence model.
    /// </summary>
    [Serializable]
    public class OutletInRoute : UpdatableParentModel, IOutletInRoute
    {
        #region Constants and Fields

        /// <summary>
        /// The _ol number.
        /// </summary>
        private int _olNumber;

        /// <summary>
        /// The _outlet.
        /// </summary>
        private OutletModel _outlet;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OutletInRoute"/> class.
        /// </summary>
        /// <param name="outlet">The outlet.</param>
        public OutletInRoute(OutletModel outlet)
        {
            _outlet = outlet;
            _olNumber = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutletInRoute"/> class.
        /// </summary>
        /// <param name="parentModel">The owner  of outlet in route.</param>
        public OutletInRoute(IUpdatableParentModel parentModel)
            : this((OutletModel)null)
        {
            // The outlet is null after this constructor, so Id, OutletInfo and Equals throw
            // until one is set through the Outlet setter.
            this.SetParentModel(parentModel);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Идентификатор ТТ
        /// </summary>
        public long Id
        {
            get
            {
                return this._outlet.GetId();
            }
        }
        
        /// <summary>
        /// Gets the outlet info.
        /// </summary>
        public string OutletInfo
        {
            get
            {
                // The route number comes first, so outlet 3 gives "3 " followed by the outlet
                // text.
                return this._olNumber.ToString(CultureInfo.InvariantCulture) + " " + this._outlet.OutletInfo;
            }
        }

        /// <summary>
        /// Gets or sets the ol number.
        /// </summary>
        public int OlNumber
        {
            get
            {
                return this.GetOlNumber();
            }

            set
            {
                this.SetOlNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the outlet.
        /// </summary>
        public OutletModel Outlet
        {
            get
            {
                return this._outlet;
            }

            set
            {
                // The setter compares the current outlet with the new one, and a null current
                // outlet is allowed. Swapping the outlet does not call MakeModified.
                if (object.Equals(this._outlet, value))
                {
                    return;
                }

                this._outlet = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The get ol number.
        /// </summary>
        /// <returns>
        /// The get ol number.
        /// </returns>
        public int GetOlNumber()
        {
            return this._olNumber;
        }

        /// <summary>
        /// The set ol number.
        /// </summary>
        /// <param name="olNumber">
        /// The ol number.
        /// </param>
        public void SetOlNumber(int olNumber)
        {
            if (this._olNumber.Equals(olNumber))
            {
                return;
            }

            this._olNumber = olNumber;
            this.MakeModified();
        }

        #endregion
        #region Equatable & HashCode
        public override bool Equals(object obj)
        {
            var model = obj as OutletInRoute;
            // Two entries are equal when their outlets have the same id, whatever their route
            // numbers; GetHashCode uses the same id so the two stay consistent.
            return model != null && _outlet.Id == model.Id;
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        public override string ToString()
        {
            return "№ " + _olNumber.ToString(CultureInfo.InvariantCulture) + " - " + _outlet;
        } 
        #endregion

    }
}
