/*
 * Master flag names mapped to the bit indexes 7, 1 and 0.
 */
namespace ZBUSServer
{
    public enum NameBitsMaster
    {
        MACK = 7,
        MASW1 = 1,
        MASW0 = 0
    }
}
