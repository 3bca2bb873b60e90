/*
 * Hosts the contract-client list in a non-closable tab. The constructor builds a ClientListControl
 * and hands it, with the tab caption, to Init. LoadData fills the control from
 * DataProvider.ContractClientList, and PrepareCompositeLink turns the control's grid into a
 * printable document.
 */
using Ixvonex.Reports.BaseReportControl;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;

namespace SyraRix.Reports.ContractMgmtClients
{
    public class ClientListTab : CommonBaseTab, IPrint
    {
        private ClientListControl clientListCtrl;

        public ClientListTab( BaseReportUserControl bruc )
        {
            // In the designer or without a host report, no control is created here. Content then
            // returns whatever UserControl holds, or null if that is not a ClientListControl.
            if ( !DesignMode && bruc != null )
            {
                Bruc = bruc;
                clientListCtrl = new ClientListControl( this );
                Init( bruc, clientListCtrl, Resource.ClientList );

                ShowCloseButton = DevExpress.Utils.DefaultBoolean.False;
            }
        }

        /// <summary>Получение контрола с контентом.</summary>
        public ClientListControl Content { get { return UserControl as ClientListControl; } }

        public override void LoadData()
        {
            // Each call runs the stored procedure again and replaces the list. If the query fails,
            // it gets null.
            Content.ClientList = DataProvider.ContractClientList;
        }

        public DevExpress.XtraPrintingLinks.CompositeLink PrepareCompositeLink()
        {
            CompositeLink compositeLink = new CompositeLink( new DevExpress.XtraPrinting.PrintingSystem() );
            LinkCollection links = compositeLink.Links;

            PrintableComponentLink linkMain = new PrintableComponentLink();
            linkMain.Component = Content.GridControl;
            links.Add( linkMain );

            // Builds the pages before returning, so the caller receives a document that is ready
            // to preview or print.
            compositeLink.CreateDocument();
            return compositeLink;
        }
    }
}
