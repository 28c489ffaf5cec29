/*
 * Event data carrying one flag, fixed at construction, that tells whether a connection is
 * established.
 */
using System;

namespace UniLib
{
	/// <summary>
	/// Аргументы события соединения
	/// </summary>
	public class ConnectionEventArgs : EventArgs
	{
		public Boolean Connected { get; private set; }

		public ConnectionEventArgs(Boolean connected)
		{
			Connected = connected;
		}
	}
}
