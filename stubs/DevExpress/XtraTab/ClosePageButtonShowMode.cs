// Stands in for DevExpress.XtraTab.ClosePageButtonShowMode: where page close buttons show (the stand-in closes pages by a middle click).
namespace DevExpress.XtraTab
{
    public enum ClosePageButtonShowMode { Default, InActiveTabPageHeader, InAllTabPageHeaders, InActiveTabPageAndTabControlHeader, InTabControlHeader }
}
