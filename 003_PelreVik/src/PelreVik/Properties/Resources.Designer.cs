namespace PelreVik.Properties {
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Resources {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources() {
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PelreVik.Properties.Resources", typeof(Resources).Assembly);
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
		
		internal static string _str_Error {
			get {
				return ResourceManager.GetString("_str_Error", resourceCulture);
			}
		}
		
		internal static string _str_Message {
			get {
				return ResourceManager.GetString("_str_Message", resourceCulture);
			}
		}
		
		internal static string _str_Warning {
			get {
				return ResourceManager.GetString("_str_Warning", resourceCulture);
			}
		}
		
		internal static System.Drawing.Bitmap Abort1 {
			get {
				object obj = ResourceManager.GetObject("Abort1", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ACA_E {
			get {
				object obj = ResourceManager.GetObject("ACA_E", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ACB_E {
			get {
				object obj = ResourceManager.GetObject("ACB_E", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ACYTP {
			get {
				object obj = ResourceManager.GetObject("ACYTP", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Adapter {
			get {
				object obj = ResourceManager.GetObject("Adapter", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap AIE_E {
			get {
				object obj = ResourceManager.GetObject("AIE_E", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ALG_E {
			get {
				object obj = ResourceManager.GetObject("ALG_E", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ALPU {
			get {
				object obj = ResourceManager.GetObject("ALPU", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap AOB {
			get {
				object obj = ResourceManager.GetObject("AOB", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap APPKP {
			get {
				object obj = ResourceManager.GetObject("APPKP", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ARB {
			get {
				object obj = ResourceManager.GetObject("ARB", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ARIADNA {
			get {
				object obj = ResourceManager.GetObject("ARIADNA", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap arrow_rot1 {
			get {
				object obj = ResourceManager.GetObject("arrow_rot1", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap arrow1 {
			get {
				object obj = ResourceManager.GetObject("arrow1", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Asutp {
			get {
				object obj = ResourceManager.GetObject("Asutp", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap BUNS {
			get {
				object obj = ResourceManager.GetObject("BUNS", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap CHQ_AB {
			get {
				object obj = ResourceManager.GetObject("CHQ_AB", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap CHQ_B {
			get {
				object obj = ResourceManager.GetObject("CHQ_B", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap CHQ_BS_WS {
			get {
				object obj = ResourceManager.GetObject("CHQ_BS_WS", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap CHQ_MZ {
			get {
				object obj = ResourceManager.GetObject("CHQ_MZ", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap CHQ_R {
			get {
				object obj = ResourceManager.GetObject("CHQ_R", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap CHQ_S {
			get {
				object obj = ResourceManager.GetObject("CHQ_S", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap CHQ_SIO {
			get {
				object obj = ResourceManager.GetObject("CHQ_SIO", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap CHQ_Z {
			get {
				object obj = ResourceManager.GetObject("CHQ_Z", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap DeviceModBus {
			get {
				object obj = ResourceManager.GetObject("DeviceModBus", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap dip_2 {
			get {
				object obj = ResourceManager.GetObject("dip_2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap FoamFEM {
			get {
				object obj = ResourceManager.GetObject("FoamFEM", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap GasFEM {
			get {
				object obj = ResourceManager.GetObject("GasFEM", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap HCP_E {
			get {
				object obj = ResourceManager.GetObject("HCP_E", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap HOCHIKI_LC {
			get {
				object obj = ResourceManager.GetObject("HOCHIKI_LC", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap InputModule {
			get {
				object obj = ResourceManager.GetObject("InputModule", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ipg_2 {
			get {
				object obj = ResourceManager.GetObject("ipg_2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ipr_2 {
			get {
				object obj = ResourceManager.GetObject("ipr_2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ipt_2 {
			get {
				object obj = ResourceManager.GetObject("ipt_2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap K {
			get {
				object obj = ResourceManager.GetObject("K", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap KLO {
			get {
				object obj = ResourceManager.GetObject("KLO", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ksh_u_2 {
			get {
				object obj = ResourceManager.GetObject("ksh_u_2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Logo {
			get {
				object obj = ResourceManager.GetObject("Logo", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap mau_2 {
			get {
				object obj = ResourceManager.GetObject("mau_2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap modbus {
			get {
				object obj = ResourceManager.GetObject("modbus", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap modbus_mb {
			get {
				object obj = ResourceManager.GetObject("modbus_mb", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap modbus_nk {
			get {
				object obj = ResourceManager.GetObject("modbus_nk", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap OutputRelayModule {
			get {
				object obj = ResourceManager.GetObject("OutputRelayModule", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap OutputVoltageModule {
			get {
				object obj = ResourceManager.GetObject("OutputVoltageModule", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap page_footer {
			get {
				object obj = ResourceManager.GetObject("page_footer", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap page_footer1 {
			get {
				object obj = ResourceManager.GetObject("page_footer1", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap page_header {
			get {
				object obj = ResourceManager.GetObject("page_header", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap page_header1 {
			get {
				object obj = ResourceManager.GetObject("page_header1", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap page_white {
			get {
				object obj = ResourceManager.GetObject("page_white", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap page_white1 {
			get {
				object obj = ResourceManager.GetObject("page_white1", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap PoseidonHFP {
			get {
				object obj = ResourceManager.GetObject("PoseidonHFP", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap processing1 {
			get {
				object obj = ResourceManager.GetObject("processing1", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Refresh1 {
			get {
				object obj = ResourceManager.GetObject("Refresh1", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap sk {
			get {
				object obj = ResourceManager.GetObject("sk", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap sk1 {
			get {
				object obj = ResourceManager.GetObject("sk1", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Smis {
			get {
				object obj = ResourceManager.GetObject("Smis", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap StoryFEM {
			get {
				object obj = ResourceManager.GetObject("StoryFEM", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static string String {
			get {
				return ResourceManager.GetString("String", resourceCulture);
			}
		}
		
		internal static string String1 {
			get {
				return ResourceManager.GetString("String1", resourceCulture);
			}
		}
		
		internal static string String2 {
			get {
				return ResourceManager.GetString("String2", resourceCulture);
			}
		}
		
		internal static System.Drawing.Bitmap table {
			get {
				object obj = ResourceManager.GetObject("table", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Tick1 {
			get {
				object obj = ResourceManager.GetObject("Tick1", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap tk_2 {
			get {
				object obj = ResourceManager.GetObject("tk_2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap tk_3_2 {
			get {
				object obj = ResourceManager.GetObject("tk_3_2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap user {
			get {
				object obj = ResourceManager.GetObject("user", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap VT {
			get {
				object obj = ResourceManager.GetObject("VT", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap WaterFEM {
			get {
				object obj = ResourceManager.GetObject("WaterFEM", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap yop_2 {
			get {
				object obj = ResourceManager.GetObject("yop_2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap yop_v_2 {
			get {
				object obj = ResourceManager.GetObject("yop_v_2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ZeusCB {
			get {
				object obj = ResourceManager.GetObject("ZeusCB", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
	}
}
