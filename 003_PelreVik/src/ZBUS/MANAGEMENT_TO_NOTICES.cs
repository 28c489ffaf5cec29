/*
 * Management notice codes, where zero means none and the rest are unsorted.
 */
namespace ZBUS
{
    public enum MANAGEMENT_TO_NOTICES
    {
        NO_NOTICES = 0,
        EVENT_START_COUNTDOWN = 201,
        EVENT_START_COMMAND = 214,
        EVENT_EXTINGUISH_DONE = 212,
    }
}
