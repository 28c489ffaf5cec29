/*
 * Slave flag names mapped to the bit indexes 7, 6, 5 and 0.
 */
namespace ZBUSServer
{
    public enum NameBitsSlave
    {
        ZONEACK = 7,
        OVF = 6,
        OVFW = 5,
        SASW = 0
    }
}
