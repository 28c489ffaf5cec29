/*
 * Address and boolean state of one device, used as a DevStateCtrl's data context.
 */
using System.CodeDom.Compiler;

namespace UniLib
{
	public class DevState
	{
		public byte Address { get; set; }
		public bool State { get; set; }
	}

}
