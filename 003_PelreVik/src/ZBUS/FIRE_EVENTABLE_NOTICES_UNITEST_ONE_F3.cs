/*
 * Notice codes for none, FIRE_1 and FIRE_2, using UNITEST1's numbers.
 */
namespace ZBUS
{
    public enum FIRE_EVENTABLE_NOTICES_UNITEST_ONE_F3
    {
        NO_NOTICES = 0,
        FIRE_1 = 241,
        FIRE_2 = 242,
    }
}
