namespace SyraRix.Reports.ContractMgmtClients
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Resource {
		private static global::System.Resources.ResourceManager resourceMan;
		private static global::System.Globalization.CultureInfo resourceCulture;
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resource() {
		}
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SyraRix.Reports.ContractMgmtClients.Resource", typeof(Resource).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		internal static string AddAddress {
			get {
				return ResourceManager.GetString("AddAddress", resourceCulture);
			}
		}
		
		internal static string AllChannels {
			get {
				return ResourceManager.GetString("AllChannels", resourceCulture);
			}
		}
		
		internal static string ButtonEdit {
			get {
				return ResourceManager.GetString("ButtonEdit", resourceCulture);
			}
		}
		
		internal static string ButtonView {
			get {
				return ResourceManager.GetString("ButtonView", resourceCulture);
			}
		}
		
		internal static string ClientList {
			get {
				return ResourceManager.GetString("ClientList", resourceCulture);
			}
		}
		
		internal static string CommonInfoCaption {
			get {
				return ResourceManager.GetString("CommonInfoCaption", resourceCulture);
			}
		}
		
		internal static string ConfirmClientDelete {
			get {
				return ResourceManager.GetString("ConfirmClientDelete", resourceCulture);
			}
		}
		
		internal static string DatePeriodError {
			get {
				return ResourceManager.GetString("DatePeriodError", resourceCulture);
			}
		}
		
		internal static string ErrorClientWithThisNameExists {
			get {
				return ResourceManager.GetString("ErrorClientWithThisNameExists", resourceCulture);
			}
		}
		
		internal static string FieldContractIDCaption {
			get {
				return ResourceManager.GetString("FieldContractIDCaption", resourceCulture);
			}
		}
		
		internal static string FieldContractNameCaption {
			get {
				return ResourceManager.GetString("FieldContractNameCaption", resourceCulture);
			}
		}
		
		internal static string FieldContractNumCaption {
			get {
				return ResourceManager.GetString("FieldContractNumCaption", resourceCulture);
			}
		}
		
		internal static string FieldContractSignedDateCaption {
			get {
				return ResourceManager.GetString("FieldContractSignedDateCaption", resourceCulture);
			}
		}
		
		internal static string FieldContractStatusCaption {
			get {
				return ResourceManager.GetString("FieldContractStatusCaption", resourceCulture);
			}
		}
		
		internal static string FieldContractValidTillCaption {
			get {
				return ResourceManager.GetString("FieldContractValidTillCaption", resourceCulture);
			}
		}
		
		internal static string FieldEmptyError {
			get {
				return ResourceManager.GetString("FieldEmptyError", resourceCulture);
			}
		}
		
		internal static string NewDetailsTabName {
			get {
				return ResourceManager.GetString("NewDetailsTabName", resourceCulture);
			}
		}
		
		internal static string NoContracts {
			get {
				return ResourceManager.GetString("NoContracts", resourceCulture);
			}
		}
		
		internal static string NonameContract {
			get {
				return ResourceManager.GetString("NonameContract", resourceCulture);
			}
		}
		
		internal static string SaveAddressesErrorOlEngaged {
			get {
				return ResourceManager.GetString("SaveAddressesErrorOlEngaged", resourceCulture);
			}
		}
		
		internal static string SaveAddressesErrorOlNotFound {
			get {
				return ResourceManager.GetString("SaveAddressesErrorOlNotFound", resourceCulture);
			}
		}
		
		internal static string SavedSuccessfull {
			get {
				return ResourceManager.GetString("SavedSuccessfull", resourceCulture);
			}
		}
		
		internal static string SaveError {
			get {
				return ResourceManager.GetString("SaveError", resourceCulture);
			}
		}
		
		internal static string SaveInvalidDataMultiple {
			get {
				return ResourceManager.GetString("SaveInvalidDataMultiple", resourceCulture);
			}
		}
		
		internal static string SaveInvalidDataSingle {
			get {
				return ResourceManager.GetString("SaveInvalidDataSingle", resourceCulture);
			}
		}
		
		internal static string TabAddresses {
			get {
				return ResourceManager.GetString("TabAddresses", resourceCulture);
			}
		}
		
		internal static string TabContracts {
			get {
				return ResourceManager.GetString("TabContracts", resourceCulture);
			}
		}
		
		internal static string TabHistory {
			get {
				return ResourceManager.GetString("TabHistory", resourceCulture);
			}
		}
		
		internal static string TabInfo {
			get {
				return ResourceManager.GetString("TabInfo", resourceCulture);
			}
		}
		
		internal static string TabMaxCount {
			get {
				return ResourceManager.GetString("TabMaxCount", resourceCulture);
			}
		}
	}
}
