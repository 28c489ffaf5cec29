/*
 * Normal notice codes that hold only the zero no-notices value.
 */
namespace ZBUS
{
    public enum NORM_EVENTABLE_NOTICES_AMB
    {
        NO_NOTICES = 0,
    }
}
