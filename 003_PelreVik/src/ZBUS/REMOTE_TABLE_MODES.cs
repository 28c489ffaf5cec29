/*
 * Remote table modes, where zero stands for an unknown mode.
 */
namespace ZBUS
{
	public enum REMOTE_TABLE_MODES
	{
		UNKNOWN = 0,
		FIRE_ALARM = 1,
		FIRE_EXT = 2,
		PUMP_STATION = 3,
		ZEUS = 4,
		FIRE_TC = 5
	}
}
