/*
 * Simple holders of per-device state flags, a check count, type and address.
 */
namespace Calvanex {
	public sealed class S {
		public bool FirstTime { get; set; }
	}
	public sealed class Snew {
		public bool FirstTime { get; set; }
		public int NumCheck { get; set; }
		public ZBUS.DEVICES DevType { get; set; }
		public ulong Fulladdress { get; set; }
		/// <summary>
		/// Starts first-time with unknown type.
		/// </summary>
		public Snew() {
			NumCheck = 0;
			FirstTime = true;
			DevType = ZBUS.DEVICES.UNKNOWN;
		}
	}
}
