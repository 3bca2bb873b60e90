/*
 * Shows a DevExpress banded grid where each row is an indicator, with name and plan/fact totals on
 * the left and a Plan/Fact column pair for each month of the loaded range. LoadIndicators builds
 * the monthly bands from a DataTable and records the month of each fact column; the editing rules
 * in GetAllowCellEdit then decide which cells open an editor, are painted gray, or are reached by
 * keyboard navigation. After an edit, CellValueChanged raises the cumulative (YTD) values of later
 * months, raises EditValueChanged, and moves focus to the next editable cell. Callers read the
 * edited table back through SelectedIndicatorsXml and mark failed indicators with
 * AddInvalidIndicators.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.CommonControls.IndicatorsGrid.DataAccess;
using Ixvonex.Reports.BaseReportControl.CommonFunctionality.EventArgs;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace Ixvonex.Reports.BaseReportControl.CommonControls.IndicatorsGrid
{
	/// <summary>
	/// A user control that wraps the indicators grid, its editing rules and its validation caption.
	/// </summary>
	public class IndicatorsGrid : XtraUserControl
	{
		#region Private fields

		/// <summary>
		/// Absolute column index of the cell that navigation moves from and lands on;
		/// GetNextFocusPosition advances it together with currRow.
		/// </summary>
		private int currColumn;
		/// <summary>
		/// Row handle paired with currColumn for navigation.
		/// </summary>
		private int currRow;
		/// <summary>
		/// Month start of each fact period column, added in column order during LoadIndicators;
		/// IsFuturePeriodColumn reads entry n-1 for period n, so that only matches when fact
		/// columns come in period order starting at 1.
		/// </summary>
		private readonly Collection<DateTime> dateCollection = new Collection<DateTime>();
		/// <summary>
		/// Indicator types that failed validation; they drive the caption suffix and the red plan
		/// total text.
		/// </summary>
		private readonly Collection<IndicatorType> invalidIndicators = new Collection<IndicatorType>();

		private IContainer components;
		private GroupControl groupIndicators;
		private GridControl gridControlIndicators;
		private BandedGridView gridViewIndicators;
		private GridBand gridIndicatorsMainBand;
		private BandedGridColumn columnIndicatorId;
		private BandedGridColumn columnIndicatorName;
		private BandedGridColumn columnIndicatorPlanTotal;
		private BandedGridColumn columnIndicatorFactTotal;
		private BandedGridColumn columnIndicatorIsEditable;
		private RepositoryItemSpinEdit repositoryIndicatorItemSpinEditPlan;
		private RepositoryItemSpinEdit repositoryIndicatorItemSpinEditFact;

		#endregion

		#region Constructors

		public IndicatorsGrid()
		{
			InitializeComponent();
		}

		#endregion

		#region Public properties

		public decimal PlanTotalContractSum
		{
			get {
				// Each PlanTotal property finds the first row whose INDICATOR_ID equals the type
				// and reads its plan total cell.
				return GetIndicatorValue(IndicatorType.ContractSumYtd, columnIndicatorPlanTotal).ToDecimal();
			}
		}

		public decimal PlanTotalSeasonFactor
		{
			get
			{
				return GetIndicatorValue(IndicatorType.SeasonFactor, columnIndicatorPlanTotal).ToDecimal();
			}
		}

		public decimal PlanTotalInvestmentSum
		{
			get
			{
				return GetIndicatorValue(IndicatorType.InvestmentSumYtd, columnIndicatorPlanTotal).ToDecimal();
			}
		}

		public decimal PlanTotalUpliftSum
		{
			get
			{
				return GetIndicatorValue(IndicatorType.Uplift, columnIndicatorPlanTotal).ToDecimal();
			}
		}

		/// <summary>
		/// Scans visible row handles 0 to RowCount-1 and returns the given cell of the first row
		/// whose id matches, or null when no row matches or the grid is empty.
		/// </summary>
		private object GetIndicatorValue(IndicatorType indicatorType, GridColumn column)
		{
			for (int i = 0; i < gridViewIndicators.RowCount; i++)
			{
				if (gridViewIndicators.GetRowCellValue(i, columnIndicatorId).ToInt() == (int)indicatorType)
				{
					return gridViewIndicators.GetRowCellValue(i, column);
				}
			}
			return null;
		}

		/// <summary>
		/// Chooses which branch of GetAllowCellEdit applies; values other than the three handled
		/// there allow no editing at all.
		/// </summary>
		public IndicatorEditMode EditMode { get; set; }

		/// <summary>Gets or sets the start date of the loaded periods</summary>
		private DateTime DateStart { get; set; }

		/// <summary>
		/// Determines whether the editing for current month of the current year is enabled by default.
		/// Editing is still limited by specific indicator plan/fact edit modes.
		/// </summary>
		public bool AllowEditingForCurrentMonth { get; set; }

		#endregion Public properties

		#region Public methods

		/// <devdoc>
		///    <para>
		///       Adds the specified indicator type to
		///       the collection of the indicator types that failed validation.
		///    </para>
		/// </devdoc>
		public void AddInvalidIndicators(IndicatorType type)
		{
			// Adding the same type twice keeps both entries, and HasErrors stays true until
			// ClearErrorIndicators runs.
			invalidIndicators.Add(type);
			UpdateValidationLabel();
		}

		public void ClearErrorIndicators()
		{
			invalidIndicators.Clear();
			UpdateValidationLabel();
		}

		public bool HasErrors
		{
			get {
				return invalidIndicators.Count > 0;
			}
		}

		#endregion Public methods

		#region Events

		/// <devdoc>
		///    <para>
		///       Fires immediately after the edit value has been changed.
		///    </para>
		/// </devdoc>
		[Category("Events")]
		[Description("Fires immediately after the edit value has been changed.")]
		public event EventHandler EditValueChanged;

		/// <devdoc>
		///    <para>
		///       Fires immediately after the Plan value has been changed.
		///    </para>
		/// </devdoc>
		[Category("Events")]
		[Description("Fires immediately after the Plan value has been changed.")]
		public event EventHandler PlanValueChanged;

		#endregion Events

		#region Private methods

		/// <summary>
		/// Removes the suffix before deciding whether to append it again, so repeated calls never
		/// stack it on the caption.
		/// </summary>
		private void UpdateValidationLabel()
		{
			groupIndicators.Text = groupIndicators.Text.Replace(" (Заполнено не корректно)", string.Empty);
			if (HasErrors)
			{
				groupIndicators.Text = groupIndicators.Text + " (Заполнено не корректно)";
				groupIndicators.AppearanceCaption.ForeColor = Color.Red;
			}
			else
			{
				groupIndicators.AppearanceCaption.ForeColor = SystemColors.ControlText;
			}
		}

		/// <summary>
		/// Folds month numbers above 12 back into 1 to 12 (13 becomes 1) and maps 0 to January; the
		/// caller supplies the year, already advanced for those months.
		/// </summary>
		private static DateTime GetCorrectDate(int year, int month)
		{
			while (month > 12)
			{
				month -= 12;
			}
			if (month == 0)
			{
				return new DateTime(year, 1, 1);
			}
			return new DateTime(year, month, 1);
		}

		/// <summary>
		/// Rebuilds all bands and columns from the table; BeginUpdate/EndUpdate batch the changes,
		/// and restoring LeftCoord keeps the horizontal scroll position across reloads.
		/// </summary>
		public void LoadIndicators(DataTable source, DateTime dateStart)
		{
			gridViewIndicators.BeginUpdate();
			int leftCoord = gridViewIndicators.LeftCoord;
			dateCollection.Clear();
			gridViewIndicators.Bands.Clear();
			// A fresh main band, pinned to the left, holds the non-period columns; with a null or
			// empty table it is the only band left.
			GridBand mainBand = gridViewIndicators.Bands.AddBand(string.Empty);
			mainBand.Fixed = FixedStyle.Left;
			gridControlIndicators.DataSource = source;
			DateStart = dateStart;

			if (source != null && source.Rows.Count > 0)
			{
				gridViewIndicators.PopulateColumns();
				GridBand periodBand = null;
				int month = -1;

				foreach (BandedGridColumn col in gridViewIndicators.Columns)
				{
					int columnNumber = GetIndicatorsPeriodColumnNumber(col);
					// Worked example: start month 11, period column 3 gives colNum 13 and colYear
					// = year + ceil(13/12) - 1 = year + 1, which GetCorrectDate turns into January
					// of the next year; non-period columns get number 0 and so one month before
					// the start.
					int colNum = DateStart.Month + columnNumber - 1;
					int colYear = (int)(dateStart.Year + Math.Ceiling((double)colNum / 12) - 1d);
					bool isFactColumn = IsFactPeriodColumn(col);
					
					col.Width = 80;
					var colDate = GetCorrectDate(colYear, colNum);
					if (IsPeriodColumn(col))
					{
						if (IsFactPeriodColumn(col))
						{
							dateCollection.Add(colDate);
						}
						col.Caption = isFactColumn ? "Факт" : "План";
						col.ColumnEdit = isFactColumn ? repositoryIndicatorItemSpinEditFact : repositoryIndicatorItemSpinEditPlan;
						// A new month band is opened only when colNum changes, so the Plan and
						// Fact columns of one month share a band only when they come next to each
						// other in the table's column order.
						if (month != colNum)
						{
							periodBand = gridViewIndicators.Bands.AddBand(string.Format("{0} {1}", colNum.ToMonthName(), colYear));
							periodBand.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
							periodBand.AppearanceHeader.TextOptions.VAlignment = VertAlignment.Center;
							month = colNum;
						}
						col.OwnerBand = periodBand;
					}
					else
					{
						col.OwnerBand = mainBand;
					}
					// Period bands get their month start as Tag, which IsCurrentMonthColumn and
					// IsPreviousOrCurrentMonthColumn read; on the main band every non-period
					// column overwrites the tag, so the last one wins.
					col.OwnerBand.Tag = colDate;
					col.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
					col.AppearanceHeader.TextOptions.VAlignment = VertAlignment.Center;
					col.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
					col.DisplayFormat.FormatType = FormatType.Numeric;
					col.DisplayFormat.FormatString = "{0:N3}";
				}
				// PopulateColumns rebuilt the columns from the table, so the designer settings are
				// applied again by field name.
				gridViewIndicators.Columns[columnIndicatorId.FieldName].Visible = false;
				gridViewIndicators.Columns[columnIndicatorIsEditable.FieldName].Visible = false;
				RestoreFieldSettings(columnIndicatorName);
				RestoreFieldSettings(columnIndicatorPlanTotal);
				RestoreFieldSettings(columnIndicatorFactTotal);
				gridViewIndicators.Columns[columnIndicatorName.FieldName].Width = 200;
			}
			gridViewIndicators.LeftCoord = leftCoord;
			gridViewIndicators.EndUpdate();
		}

		/// <summary>
		/// Copies the read-only state and caption of a designer column onto the same-named column
		/// in the view, so totals and names stay non-editable after a reload.
		/// </summary>
		private void RestoreFieldSettings(GridColumn col)
		{
			gridViewIndicators.Columns[col.FieldName].OptionsColumn.ReadOnly = true;
			gridViewIndicators.Columns[col.FieldName].OptionsColumn.AllowEdit = false;
			gridViewIndicators.Columns[col.FieldName].OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
			gridViewIndicators.Columns[col.FieldName].Caption = col.Caption;
		}

		private int GetIndicatorsPeriodColumnNumber(GridColumn column)
		{
			// Plan prefix is tried before fact, for example PERIOD_FACT12 matches only the fact
			// prefix and gives 12.
			return GetPeriodColumnNumber(column, new[] { "PERIOD_PLAN", "PERIOD_FACT", });
		}

		public static bool IsPeriodColumn(GridColumn column)
		{
			// Any field beginning with PERIOD_ counts, plan or fact alike.
			return column != null && column.FieldName.StartsWith("PERIOD_");
		}

		private bool IsFactPeriodColumn(GridColumn column)
		{
			if (column == null)
			{
				return false;
			}
			return column.FieldName.StartsWith("PERIOD_FACT");
		}

		/// <summary>
		/// Returns the trailing period number of a period column, or 0 for other columns, missing
		/// prefixes or a failed conversion.
		/// </summary>
		public static int GetPeriodColumnNumber(GridColumn column, string[] possiblePrefixes)
		{
			int res = 0;
			if (IsPeriodColumn(column))
			{
				if (possiblePrefixes != null && possiblePrefixes.Length > 0)
				{
					try
					{
						foreach (string prefix in possiblePrefixes)
						{
							if (column.FieldName.Contains(prefix))
							{
								// TrimStart strips any leading characters found in the prefix's
								// character set rather than the prefix as a whole; since digits
								// never occur in these prefixes, PERIOD_PLAN3 still becomes 3.
								res = ConvertEx.ToInt(column.FieldName.TrimStart(prefix.ToCharArray()));
								// A zero or negative result does not end the loop, so later
								// prefixes are still tried.
								if (res > 0)
								{
									return res;
								}
							}
						}
					}
					catch (InvalidCastException)
					{
						res = 0;
					}
				}
			}
			return res;
		}

		public SqlXml SelectedIndicatorsXml
		{
			get {
				// Posts any open editor value and ends the current row edit first, so a value
				// still being typed is part of the serialized table.
				gridViewIndicators.PostEditor();
				gridViewIndicators.UpdateCurrentRow();
				return (gridControlIndicators.DataSource as DataTable).ToSqlXmlAll();
			}
		}

		private IndicatorEditableType GetIndicatorEditableMode(int rowHandle)
		{
			return (IndicatorEditableType)gridViewIndicators.GetRowCellValue(rowHandle, columnIndicatorIsEditable).ToInt();
		}

		/// <summary>
		/// Compares the recorded month of the column's period with the first day of the current
		/// month; non-period columns are never future.
		/// </summary>
		private bool IsFuturePeriodColumn(GridColumn column)
		{
			int columnNumber = GetIndicatorsPeriodColumnNumber(column);
			if (columnNumber > 0)
			{
				var date = dateCollection[columnNumber - 1];
				var today = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
				return date > today;
			}
			return false;
		}

		/// <summary>
		/// Returns the largest value among the row's plan or fact period cells (chosen by
		/// isFactColumn) that come before period numColumnEnd, never less than 0; the break assumes
		/// those columns appear in ascending period order.
		/// </summary>
		private decimal GetMaxPeriodValue(int rowHandle, int numColumnEnd, bool isFactColumn)
		{
			decimal res = 0;
			gridViewIndicators.UpdateCurrentRow();
			foreach (GridColumn col in gridViewIndicators.Columns)
			{
				if (IsPeriodColumn(col) && IsFactPeriodColumn(col) == isFactColumn)
				{
					if (numColumnEnd > 0 && GetIndicatorsPeriodColumnNumber(col) >= numColumnEnd)
					{
						break;
					}
					decimal val = gridViewIndicators.GetRowCellValue(rowHandle, col).ToDecimal();
					if (val > res)
					{
						res = val;
					}
				}
			}
			return res;
		}

		/// <summary>
		/// For YTD rows, keeps later periods of the same kind from falling below the new value; for
		/// example, setting period 2 to 50 with later values 40, 60, 30 gives 50, 60, 60, since the
		/// running maximum rises to 60 when it meets a larger value.
		/// </summary>
		private void NormalizeRow(int rowHandle, int periodNumber, decimal newValue, bool factColumn)
		{
			// Normalize value by checking next columns
			if (!IsYTDIndicator(rowHandle))
			{
				return;
			}

			// The handler is detached while cells are set so SetRowCellValue does not re-enter
			// CellValueChanged and start another normalization and navigation.
			AttachEvents(false);
			for (int i = 0; i < gridViewIndicators.Columns.Count; i++)
			{
				var col = gridViewIndicators.Columns[i];
				if (IsPeriodColumn(col)
					&& IsFactPeriodColumn(col) == factColumn
					&& GetIndicatorsPeriodColumnNumber(col) > periodNumber)
				{
					decimal val = gridViewIndicators.GetRowCellValue(rowHandle, col).ToDecimal();
					if (val > newValue)
					{
						newValue = val;
					}
					if (val < newValue)
					{
						gridViewIndicators.SetRowCellValue(rowHandle, col, newValue);
					}
				}
			}
			AttachEvents(true);
		}

		/// <summary>
		/// Only these four indicator types are treated as cumulative and get the non-decreasing
		/// limits.
		/// </summary>
		private bool IsYTDIndicator(int rowHandle)
		{
			IndicatorType indicatorType = (IndicatorType)gridViewIndicators.GetRowCellValue(rowHandle, columnIndicatorId).ToInt();
			switch (indicatorType)
			{
				case IndicatorType.TargetVYtd:
				case IndicatorType.MacoYtd:
				case IndicatorType.IncrementalMacoYtd:
				case IndicatorType.MacoDalYtd:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Adds or removes the CellValueChanged subscription made in InitializeComponent; callers
		/// pair a false call with a later true one so the handler is never attached twice.
		/// </summary>
		private void AttachEvents(bool attach)
		{
			if (attach)
			{
				gridViewIndicators.CellValueChanged += gridViewIndicators_CellValueChanged;
			}
			else
			{
				gridViewIndicators.CellValueChanged -= gridViewIndicators_CellValueChanged;
			}
		}

		#endregion Private methods

		#region GridEventHandlers

		private void gridViewIndicators_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling here both blocks editing and, further down, hides the plan spin editor's
			// button.
			e.Cancel = !GetAllowCellEdit(gridViewIndicators.FocusedRowHandle, gridViewIndicators.FocusedColumn);

			// For YTD rows the editor's minimum becomes the largest earlier value of the same
			// kind, so a cumulative value cannot be entered below an earlier month; other rows use
			// a minimum of 0.
			if (IsYTDIndicator(gridViewIndicators.FocusedRowHandle))
			{
				int period = GetIndicatorsPeriodColumnNumber(gridViewIndicators.FocusedColumn);
				bool isFact = IsFactPeriodColumn(gridViewIndicators.FocusedColumn);
				if (isFact)
				{
					repositoryIndicatorItemSpinEditFact.MinValue = GetMaxPeriodValue(gridViewIndicators.FocusedRowHandle, period, isFact);
				}
				else
				{
					repositoryIndicatorItemSpinEditPlan.MinValue = GetMaxPeriodValue(gridViewIndicators.FocusedRowHandle, period, isFact);
				}
			}
			else
			{
				repositoryIndicatorItemSpinEditPlan.MinValue = 0;
				repositoryIndicatorItemSpinEditFact.MinValue = 0;
			}

			if (repositoryIndicatorItemSpinEditPlan.Buttons.Count > 0)
			{
				repositoryIndicatorItemSpinEditPlan.Buttons[0].Visible = !e.Cancel;
			}
		}

		/// <summary>
		/// Runs after a period cell changes: records the focused cell, normalizes later months,
		/// notifies listeners, then moves focus to the next editable cell and opens its editor.
		/// </summary>
		private void gridViewIndicators_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			if (!IsPeriodColumn(e.Column))
			{
				return;
			}
			if (gridViewIndicators.FocusedRowHandle != GridControl.InvalidRowHandle)
			{
				currRow = gridViewIndicators.FocusedRowHandle;
			}
			if (gridViewIndicators.FocusedColumn != null)
			{
				// Remember the focused cell.
				currColumn = gridViewIndicators.FocusedColumn.AbsoluteIndex;
			}

			// The value is normalized before listeners are notified, so handlers see the later
			// months already raised.
			NormalizeRow(e.RowHandle, GetIndicatorsPeriodColumnNumber(e.Column), e.Value.ToDecimal(), IsFactPeriodColumn(e.Column));

			// Fire event for the handlers
			FireEditValueChanged(e);

			GetNextFocusPosition();
			
			NavigateToCell(currColumn, currRow);
		}

		/// <summary>
		/// Check whether the column editing is enabled for current row handle.
		/// </summary>
		/// <param name="rowHandle">Row handle</param>
		/// <param name="column">Grid column</param>
		/// <returns>Edit flag.</returns>
		private bool GetAllowCellEdit(int rowHandle, GridColumn column)
		{
			// Starts as false, so any edit mode or editable type not matched below leaves the cell
			// locked.
			bool result = false;
			IndicatorEditableType editMode = GetIndicatorEditableMode(rowHandle);
			switch (EditMode)
			{
					// If current edit mode is "Plan read-only" then:
					// - Allow editing ONLY if indicator is configured to allow entering Fact or Plan and Fact.
					// - Allow editing ONLY for non-future months.
				case IndicatorEditMode.PlanReadOnly:
					if (editMode == IndicatorEditableType.AllowFact || editMode == IndicatorEditableType.AllowPlanFact)
					{
						result = !IsFuturePeriodColumn(column);
					}
					break;
					// If current edit mode is "Common" then:
					// - Plan-only indicators allow editing of Plan columns.
					// - Plan and Fact indicators allow editing of Plan columns and, if enabled, of previous or current months.
					// - Fact-only indicators allow editing of non-future Fact columns and, if enabled, of previous or current months.
				case IndicatorEditMode.Common:
					if (editMode == IndicatorEditableType.AllowPlan)
					{
						result = !IsFactPeriodColumn(column);
					}
					else if (editMode == IndicatorEditableType.AllowPlanFact)
					{
						// && binds tighter than ||, so this reads (current-month editing enabled
						// and month not later than today) or a plan column.
						result = AllowEditingForCurrentMonth && IsPreviousOrCurrentMonthColumn(column) || !IsFactPeriodColumn(column);
					}
					else if (editMode == IndicatorEditableType.AllowFact)
					{
						result = AllowEditingForCurrentMonth && IsPreviousOrCurrentMonthColumn(column) || IsFactPeriodColumn(column) && !IsFuturePeriodColumn(column);
					}
					else
					{
						result = false;
					}
					break;
					// If edit mode is set to "read-only" then:
					// - Allow editing ONLY of the current month Fact column, if enabled, for indicators that allow entering Fact.
				case IndicatorEditMode.ReadOnly:
					if (editMode == IndicatorEditableType.AllowPlanFact || editMode == IndicatorEditableType.AllowFact)
					{
						// All three conditions must hold: the setting is on, the band's month is
						// today's month and year, and the column is a fact column.
						result = AllowEditingForCurrentMonth && IsCurrentMonthColumn(column) && IsFactPeriodColumn(column);
					}
					break;
			}

			return result;
		}

		private bool IsCurrentMonthColumn(GridColumn column)
		{
			bool result = false;

			var bandCol = column as BandedGridColumn;

			if (bandCol != null && bandCol.OwnerBand != null && bandCol.OwnerBand.Tag != null)
			{
				// The tag comes from LoadIndicators, where it is always a DateTime, so the cast
				// yields a value here.
				var date = bandCol.OwnerBand.Tag as DateTime?;
				if (date.Value.Month == DateTime.Today.Month)
				{
					if (date.Value.Year == DateTime.Today.Year)
					{
						result = true;
					}
				}
			}

			return result;
		}

		private bool IsPreviousOrCurrentMonthColumn(GridColumn column)
		{
			bool result = false;

			var bandCol = column as BandedGridColumn;

			if (bandCol != null && bandCol.OwnerBand != null && bandCol.OwnerBand.Tag != null)
			{
				var date = bandCol.OwnerBand.Tag as DateTime?;
				// Band tags hold the first day of a month, so this is true for the current month
				// and every earlier one.
				if (date.Value <= DateTime.Today)
				{
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns early when nobody subscribes to EditValueChanged, which also skips
		/// PlanValueChanged in that case.
		/// </summary>
		private void FireEditValueChanged(CellValueChangedEventArgs e)
		{
			if (EditValueChanged == null || e == null || !IsPeriodColumn(e.Column))
			{
				return;
			}
			int indicatorId = gridViewIndicators.GetRowCellValue(e.RowHandle, columnIndicatorId).ToInt();
			int periodNum = GetIndicatorsPeriodColumnNumber(e.Column);
			var isPlanColumn = !IsFactPeriodColumn(e.Column);
			EditValueChanged(this, new IndicatorEventArgs(e, indicatorId, periodNum, isPlanColumn));

			if (PlanValueChanged != null)
			{
				// PlanValueChanged fires only for a plan column of the row whose INDICATOR_ID is 2
				// and passes the cell's new value with the period number.
				if (isPlanColumn && indicatorId == 2)
				{
					decimal fact = gridViewIndicators.GetRowCellValue(e.RowHandle, e.Column).ToDecimal();
					PlanValueChanged(this, new PlanVolumeChangedEventArgs(periodNum, fact));
				}
			}
		}

		private void gridViewIndicators_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			// Locked period cells are filled gray; the plan total of an invalid indicator is drawn
			// in red.
			if (IsPeriodColumn(e.Column) && !GetAllowCellEdit(e.RowHandle, e.Column))
			{
				e.Graphics.FillRectangle(Constants.BrushGray, e.Bounds);
			}
			else if (e.Column.FieldName == columnIndicatorPlanTotal.FieldName)
			{
				int indicatorId = gridViewIndicators.GetRowCellValue(e.RowHandle, columnIndicatorId).ToInt();
				if (invalidIndicators.Contains((IndicatorType)indicatorId))
				{
					e.Appearance.ForeColor = Color.Red;
				}
			}

			// The focused cell gets a RoyalBlue border, 2 pixels wide when it is editable and 1
			// otherwise, since the grid's own focus rectangle and focused-cell appearance are
			// switched off in InitializeComponent.
			if (e.Column == gridViewIndicators.FocusedColumn && e.RowHandle == gridViewIndicators.FocusedRowHandle)
			{
				int penwidth = 1;

				if (GetAllowCellEdit(e.RowHandle, e.Column))
				{
					penwidth = 2;
				}

				Rectangle rect = e.Bounds;
				rect.Inflate(penwidth, penwidth);
				e.Graphics.DrawRectangle(new Pen(Color.RoyalBlue, penwidth), e.Bounds);
			}
		}

		private void gridViewIndicators_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
			// The id comes from the data source row, while the value to format is looked up again
			// by id through GetIndicatorValue, that is, from the first grid row with that id.
			var indicator = (IndicatorType)gridViewIndicators.GetListSourceRowCellValue(e.ListSourceRowIndex, columnIndicatorId).ToInt();
			bool needFormat = IsPeriodColumn(e.Column)
							  || e.Column.FieldName == columnIndicatorFactTotal.FieldName
							  || e.Column.FieldName == columnIndicatorPlanTotal.FieldName;

			// Percentage-type indicators show one decimal as a percent; the cumulative sums below
			// show two decimals; everything else keeps the column's N3 format.
			if (needFormat)
			{
				if (indicator == IndicatorType.Uplift
				|| indicator == IndicatorType.InvestmentsWeight
				|| indicator == IndicatorType.Efficiency)
				{
					decimal value = GetIndicatorValue(indicator, e.Column).ToDecimal();
					e.DisplayText = value.ToString("P1");
				}
			}

			if (needFormat)
			{
				if (indicator == IndicatorType.ContractSumYtd
				|| indicator == IndicatorType.InvestmentSumYtd
				|| indicator == IndicatorType.MacoYtd
				|| indicator == IndicatorType.IncrementalMacoYtd
				|| indicator == IndicatorType.MacoDalYtd)
				{
					decimal value = GetIndicatorValue(indicator, e.Column).ToDecimal();
					e.DisplayText = value.ToString("N2");
				}
			}
		}

		/// <summary>
		/// Enter on an unchanged cell, or with no editing value, moves to the next editable cell
		/// here with the change handler detached; the else case does nothing here.
		/// </summary>
		private void gridControlIndicators_ProcessGridKey(object sender, KeyEventArgs e)
		{
			Keys keyCode = e.KeyCode;
			switch (keyCode)
			{
				case Keys.Return:
					if (!IsFocusedCellModified() || gridViewIndicators.EditingValue == null)
					{
						AttachEvents(false);

						currRow = gridViewIndicators.FocusedRowHandle;
						currColumn = gridViewIndicators.FocusedColumn.AbsoluteIndex;
						GetNextFocusPosition();
						NavigateToCell(currColumn, currRow);

						AttachEvents(true);
					}
					break;
			}
		}

		/// <summary>
		/// Advances currColumn and currRow to the next editable cell, scanning right and then row
		/// by row from the column after the fact total; at the end it wraps to row 0 once, and if
		/// nothing is editable it stops at row 0 in the fact total column.
		/// </summary>
		private void GetNextFocusPosition()
		{
			bool wrapped = false;
			while (true)
			{
				// Checks whether there are more needed columns in the row and jumps there
				if (currColumn < gridViewIndicators.Columns.Count - 1)
				{
					currColumn++;
					if (GetAllowCellEdit(currRow, gridViewIndicators.Columns[currColumn]))
					{
						break;
					}

					continue;
				}
				if (currRow < gridViewIndicators.RowCount - 1)
				{
					// New rows start scanning just after the fact total column, which skips the
					// name and total columns.
					currColumn = columnIndicatorFactTotal.AbsoluteIndex + 1;
					currRow++;
					if (GetAllowCellEdit(currRow, gridViewIndicators.Columns[currColumn]))
					{
						break;
					}

					continue;
				}
				currColumn = columnIndicatorFactTotal.AbsoluteIndex;
				currRow = 0;
				// The wrapped flag ends the loop on the second wrap, so a grid with no editable
				// cell cannot loop forever.
				if (wrapped)
				{
					break;
				}
				wrapped = true;
			}
		}

		/// <summary>
		/// Focuses the cell at the given absolute column index and row handle, then opens its
		/// editor, which raises ShowingEditor and its edit checks.
		/// </summary>
		private void NavigateToCell(int column, int row)
		{
			// Jump to next cell
			gridViewIndicators.FocusedColumn = gridViewIndicators.Columns[column];
			gridViewIndicators.FocusedRowHandle = row;
			gridViewIndicators.ShowEditor();
		}

		private bool IsFocusedCellModified()
		{
			// Only decimal columns are compared; any other column type counts as unmodified.
			if (gridViewIndicators.FocusedColumn.ColumnType == typeof(decimal))
			{
				decimal focusValue = gridViewIndicators.FocusedValue.ToDecimal();
				decimal editValue = gridViewIndicators.EditingValue.ToDecimal();
				return focusValue != editValue;
			}
			return false;
		}

		#endregion GridEventHandlers

		#region Component Designer generated code

		/// <summary>
		/// Disposes designer components when disposing is true and then lets the base control
		/// release its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer setup: builds the group box, grid, view, five fixed columns and the two spin
		/// editors, both with an n2 mask and a maximum of 10,000,000, and wires the key handler and
		/// four view event handlers, including the CellValueChanged subscription that AttachEvents
		/// toggles.
		/// </summary>
		private void InitializeComponent()
		{
			groupIndicators = new GroupControl();
			gridControlIndicators = new GridControl();
			gridViewIndicators = new BandedGridView();
			gridIndicatorsMainBand = new GridBand();
			columnIndicatorId = new BandedGridColumn();
			columnIndicatorName = new BandedGridColumn();
			columnIndicatorPlanTotal = new BandedGridColumn();
			columnIndicatorFactTotal = new BandedGridColumn();
			columnIndicatorIsEditable = new BandedGridColumn();
			repositoryIndicatorItemSpinEditPlan = new RepositoryItemSpinEdit();
			repositoryIndicatorItemSpinEditFact = new RepositoryItemSpinEdit();
			((ISupportInitialize)groupIndicators).BeginInit();
			groupIndicators.SuspendLayout();
			((ISupportInitialize)gridControlIndicators).BeginInit();
			((ISupportInitialize)gridViewIndicators).BeginInit();
			((ISupportInitialize)repositoryIndicatorItemSpinEditPlan).BeginInit();
			((ISupportInitialize)repositoryIndicatorItemSpinEditFact).BeginInit();
			SuspendLayout();
			// 
			// groupIndicators
			// 
			groupIndicators.AlwaysScrollActiveControlIntoView = false;
			groupIndicators.Controls.Add(gridControlIndicators);
			groupIndicators.Dock = DockStyle.Fill;
			groupIndicators.Location = new Point(0, 0);
			groupIndicators.Name = "groupIndicators";
			groupIndicators.Size = new Size(595, 264);
			groupIndicators.TabIndex = 44;
			groupIndicators.Text = "Планирование показателей";
			// 
			// gridControlIndicators
			// 
			gridControlIndicators.Dock = DockStyle.Fill;
			gridControlIndicators.Location = new Point(2, 22);
			gridControlIndicators.MainView = gridViewIndicators;
			gridControlIndicators.Name = "gridControlIndicators";
			gridControlIndicators.RepositoryItems.AddRange(new RepositoryItem[] {
				repositoryIndicatorItemSpinEditPlan,
				repositoryIndicatorItemSpinEditFact});
			gridControlIndicators.Size = new Size(591, 240);
			gridControlIndicators.TabIndex = 3;
			gridControlIndicators.ViewCollection.AddRange(new BaseView[] {
				gridViewIndicators});
			gridControlIndicators.ProcessGridKey += gridControlIndicators_ProcessGridKey;
			// 
			// gridViewIndicators
			// 
			gridViewIndicators.Bands.AddRange(new GridBand[] {
				gridIndicatorsMainBand});
			gridViewIndicators.Columns.AddRange(new BandedGridColumn[] {
				columnIndicatorId,
				columnIndicatorIsEditable,
				columnIndicatorName,
				columnIndicatorPlanTotal,
				columnIndicatorFactTotal});
			gridViewIndicators.FocusRectStyle = DrawFocusRectStyle.None;
			gridViewIndicators.GridControl = gridControlIndicators;
			gridViewIndicators.Name = "gridViewIndicators";
			gridViewIndicators.OptionsSelection.EnableAppearanceFocusedCell = false;
			gridViewIndicators.OptionsSelection.EnableAppearanceFocusedRow = false;
			gridViewIndicators.OptionsView.ColumnAutoWidth = false;
			gridViewIndicators.OptionsView.ShowDetailButtons = false;
			gridViewIndicators.OptionsView.ShowGroupPanel = false;
			gridViewIndicators.OptionsView.ShowIndicator = false;
			gridViewIndicators.CustomDrawCell += gridViewIndicators_CustomDrawCell;
			gridViewIndicators.ShowingEditor += gridViewIndicators_ShowingEditor;
			gridViewIndicators.CellValueChanged += gridViewIndicators_CellValueChanged;
			gridViewIndicators.CustomColumnDisplayText += gridViewIndicators_CustomColumnDisplayText;
			// 
			// gridIndicatorsMainBand
			// 
			gridIndicatorsMainBand.Columns.Add(columnIndicatorId);
			gridIndicatorsMainBand.Columns.Add(columnIndicatorName);
			gridIndicatorsMainBand.Columns.Add(columnIndicatorPlanTotal);
			gridIndicatorsMainBand.Columns.Add(columnIndicatorFactTotal);
			gridIndicatorsMainBand.Columns.Add(columnIndicatorIsEditable);
			gridIndicatorsMainBand.Name = "gridIndicatorsMainBand";
			gridIndicatorsMainBand.Width = 400;
			// 
			// columnIndicatorId
			// 
			columnIndicatorId.AppearanceHeader.Options.UseTextOptions = true;
			columnIndicatorId.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
			columnIndicatorId.FieldName = "INDICATOR_ID";
			columnIndicatorId.Name = "columnIndicatorId";
			columnIndicatorId.OptionsColumn.AllowEdit = false;
			columnIndicatorId.OptionsColumn.ReadOnly = true;
			columnIndicatorId.OptionsColumn.ShowCaption = false;
			// 
			// columnIndicatorName
			// 
			columnIndicatorName.AppearanceHeader.Options.UseTextOptions = true;
			columnIndicatorName.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
			columnIndicatorName.Caption = "Показатель";
			columnIndicatorName.FieldName = "INDICATOR_NAME";
			columnIndicatorName.Name = "columnIndicatorName";
			columnIndicatorName.OptionsColumn.AllowEdit = false;
			columnIndicatorName.OptionsColumn.ReadOnly = true;
			columnIndicatorName.OptionsColumn.ShowInCustomizationForm = false;
			columnIndicatorName.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
			columnIndicatorName.Visible = true;
			columnIndicatorName.Width = 200;
			// 
			// columnIndicatorPlanTotal
			// 
			columnIndicatorPlanTotal.AppearanceHeader.Options.UseTextOptions = true;
			columnIndicatorPlanTotal.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
			columnIndicatorPlanTotal.Caption = "Всего План";
			columnIndicatorPlanTotal.DisplayFormat.FormatString = "{0:N3}";
			columnIndicatorPlanTotal.DisplayFormat.FormatType = FormatType.Numeric;
			columnIndicatorPlanTotal.FieldName = "PLAN_SUMMARY";
			columnIndicatorPlanTotal.Name = "columnIndicatorPlanTotal";
			columnIndicatorPlanTotal.OptionsColumn.AllowEdit = false;
			columnIndicatorPlanTotal.OptionsColumn.ReadOnly = true;
			columnIndicatorPlanTotal.OptionsColumn.ShowInCustomizationForm = false;
			columnIndicatorPlanTotal.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
			columnIndicatorPlanTotal.Visible = true;
			columnIndicatorPlanTotal.Width = 100;
			// 
			// columnIndicatorFactTotal
			// 
			columnIndicatorFactTotal.AppearanceHeader.Options.UseTextOptions = true;
			columnIndicatorFactTotal.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
			columnIndicatorFactTotal.Caption = "Всего Факт";
			columnIndicatorFactTotal.DisplayFormat.FormatString = "{0:N3}";
			columnIndicatorFactTotal.DisplayFormat.FormatType = FormatType.Numeric;
			columnIndicatorFactTotal.FieldName = "FACT_SUMMARY";
			columnIndicatorFactTotal.Name = "columnIndicatorFactTotal";
			columnIndicatorFactTotal.OptionsColumn.AllowEdit = false;
			columnIndicatorFactTotal.OptionsColumn.ReadOnly = true;
			columnIndicatorFactTotal.OptionsColumn.ShowInCustomizationForm = false;
			columnIndicatorFactTotal.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
			columnIndicatorFactTotal.Visible = true;
			columnIndicatorFactTotal.Width = 100;
			// 
			// columnIndicatorIsEditable
			// 
			columnIndicatorIsEditable.FieldName = "IS_EDITABLE";
			columnIndicatorIsEditable.Name = "columnIndicatorIsEditable";
			columnIndicatorIsEditable.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
			// 
			// repositoryIndicatorItemSpinEditPlan
			// 
			repositoryIndicatorItemSpinEditPlan.AutoHeight = false;
			repositoryIndicatorItemSpinEditPlan.Buttons.AddRange(new EditorButton[] {
				new EditorButton()});
			repositoryIndicatorItemSpinEditPlan.Mask.EditMask = "n2";
			repositoryIndicatorItemSpinEditPlan.MaxValue = new decimal(new int[] { 10000000, 0, 0, 0 });
			repositoryIndicatorItemSpinEditPlan.Name = "repositoryIndicatorItemSpinEditPlan";
			// 
			// repositoryIndicatorItemSpinEditFact
			// 
			repositoryIndicatorItemSpinEditFact.AutoHeight = false;
			repositoryIndicatorItemSpinEditFact.Buttons.AddRange(new EditorButton[] {
				new EditorButton()});
			repositoryIndicatorItemSpinEditFact.Mask.EditMask = "n2";
			repositoryIndicatorItemSpinEditFact.MaxValue = new decimal(new int[] { 10000000, 0, 0, 0 });
			repositoryIndicatorItemSpinEditFact.Name = "repositoryIndicatorItemSpinEditFact";
			// 
			// IndicatorsGrid
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(groupIndicators);
			Name = "IndicatorsGrid";
			Size = new Size(595, 264);
			((ISupportInitialize)groupIndicators).EndInit();
			groupIndicators.ResumeLayout(false);
			((ISupportInitialize)gridControlIndicators).EndInit();
			((ISupportInitialize)gridViewIndicators).EndInit();
			((ISupportInitialize)repositoryIndicatorItemSpinEditPlan).EndInit();
			((ISupportInitialize)repositoryIndicatorItemSpinEditFact).EndInit();
			ResumeLayout(false);
		}

		#endregion
	}
}
