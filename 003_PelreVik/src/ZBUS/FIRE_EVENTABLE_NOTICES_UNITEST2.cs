/*
 * Fire notice codes reuse UNITEST1's values, and no member is zero.
 */
namespace ZBUS
{
    public enum FIRE_EVENTABLE_NOTICES_UNITEST2
    {
        FIRE_2 = 242,
        FIRE_3 = 243,
    }
}
