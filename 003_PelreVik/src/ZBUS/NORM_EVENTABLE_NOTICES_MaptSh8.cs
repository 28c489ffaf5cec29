/*
 * Normal notice codes for inactive inputs and outputs, valve state and command cancels, where zero
 * means none.
 */
namespace ZBUS
{
    public enum NORM_EVENTABLE_NOTICES_MaptSh8
    {
        NO_NOTICES = 0,
        EVENT_INPUT_INACTIVE = 197,
        EVENT_OUTPUT_INACTIVE = 195,
        EVENT_VALVE_CLOSED = 75,
        EVENT_VALVE_OPENED = 216,
        EVENT_PUSK_COMMAND_CANCEL = 76,
    }
}
