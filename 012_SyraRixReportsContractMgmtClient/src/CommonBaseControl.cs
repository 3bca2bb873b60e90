using System;
using DevExpress.XtraEditors;

namespace SyraRix.Reports.ContractMgmtClients
{
    /// <summary>
    /// Base for the controls placed in a tab; ParentTab links back to the hosting tab and MainData
    /// is shared by all tabs of one client card.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class CommonBaseControl : XtraUserControl
    {
        public CommonBaseControl()
        {
            MainData = new CommonBaseExternalData();
        }

        public CommonBaseControl(CommonBaseTab parentTab)
            : this()
        {
            ParentTab = parentTab;
        }

        public CommonBaseTab ParentTab { get; set; }

        public CommonBaseExternalData MainData { get; set; }

        /// <summary> Raised when the tab's data changed so that the card rechecks its tabs </summary>
        public event EventHandler UpdateMainView;

        protected void OnUpdateMainView()
        {
            if (UpdateMainView != null)
            {
                UpdateMainView(this, EventArgs.Empty);
            }
        }

        /// <summary> Enables or disables the editors by the user's access </summary>
        public virtual void UpdateControlVisualState()
        {
        }
    }
}
