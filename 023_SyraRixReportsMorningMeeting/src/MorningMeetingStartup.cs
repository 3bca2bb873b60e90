/*
 * The module's entry point, exported through MEF as an IStartupClass for the host application.
 * ShowUI records the caption and loads the user's roles into UserContext. It then builds a tab
 * control with one page per screen, each a view paired with its controller and loaded as soon as
 * it is added. Any failure during this is shown in a message box and reported as 1, success as 0.
 * CloseUI disposes the tab control.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ModularWinApp.Core.Interfaces;
using SyraRix.Context;
using SyraRix.Core.Common.Controller;
using SyraRix.Reports.MorningMeeting.Controller;
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.View;

namespace SyraRix.Reports.MorningMeeting
{
	/// <summary>
	/// Module start: reads the user's roles and opens the plan, SKU setting and settings screens, each view
	/// with its controller, as tabs of one control.
	/// </summary>
	[Export(typeof(IStartupClass))]
	[ExportMetadata("ModuleName", "SyraRix.Reports.MorningMeeting.dll")]
	public class MorningMeetingStartup : IStartupClass
	{
		#region PrivateMembers 

		private TabControl _reportControl;
		private string _reportCaption;

		#endregion

		#region IStartupClass 

		public Control ReportControl
		{
			get { return _reportControl; }
		}

		public string ReportCaption
		{
			get { return _reportCaption; }
		}

		public int ShowUI(int reportId, string reportCaption)
		{
			try
			{
				_reportCaption = reportCaption;
				// Roles are loaded before any controller is created, so role checks made while the
				// tabs load already see them.
				UserContext.Roles = DataProvider.GetUserRoles();
				_reportControl = new TabControl { Dock = DockStyle.Fill };
				AddTab("Общие планы", new GeneralPlanController(new GeneralPlanView()));
				AddTab("Планы по сетям", new NetworksPlanController(new NetworksPlanView()));
				AddTab("Планы по продуктам", new ProductsPlanController(new ProductsPlanView()));
				AddTab("Наборы продуктов", new ProductGroupController(new ProductGroupView()));
				AddTab("Списки СКЮ", new SKUListController(new SKUListView()));
				AddTab("Общие настройки", new GeneralSettingsController(new SettingsView()));
				AddTab("Настройки страны", new CountrySettingsController(new SettingsView()));
				AddTab("Маркет. программы", new MarketProgramsController(new SettingsView()));
				AddTab("Фокусные цели", new FocusGoalsController(new SettingsView()));
				AddTab("Рейтинги", new RatingsController(new SettingsView()));
				AddTab("Подцели CAPS", new CapsSubtargetsController(new SettingsView()));
				return 0;
			}
			catch (Exception ex)
			{
				// The exception's message is shown under the report caption.
				XtraMessageBox.Show(ex.Message, reportCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return 1;
			}
		}

		public void CloseUI()
		{
			if (_reportControl != null)
			{
				// Disposing the tab control also disposes its pages and views. Setting it to null
				// makes a second CloseUI do nothing.
				_reportControl.Dispose();
				_reportControl = null;
			}
		}

		public bool AllowClose()
		{
			return true;
		}

		public string GetVersion()
		{
			// The version of the assembly that contains this class.
			return GetType().Assembly.GetName().Version.ToString();
		}

		#endregion

		#region Private methods 

		/// <summary>
		/// The controller's view is expected to be a Control, otherwise the cast throws.
		/// </summary>
		private void AddTab(string caption, BaseViewController controller)
		{
			var page = new TabPage(caption);
			page.Controls.Add((Control)controller.GetView());
			_reportControl.TabPages.Add(page);
			// Loads after the page is in place, with reload left at its default of false.
			controller.LoadData();
		}

		#endregion
	}
}
