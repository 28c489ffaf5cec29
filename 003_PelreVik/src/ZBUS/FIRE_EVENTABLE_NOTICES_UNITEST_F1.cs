/*
 * Fire notice codes: zero means none, and FIRE_1 is 241.
 */
namespace ZBUS
{
    public enum FIRE_EVENTABLE_NOTICES_UNITEST_F1
    {
        NO_NOTICES = 0,
        FIRE_1 = 241,
    }
}
