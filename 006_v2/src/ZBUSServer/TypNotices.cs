/*
 * Three notice kinds, numbered 0 to 2: none, zone and address.
 */
namespace ZBUSServer
{
    public enum TypNotices
    {
        NONE = 0x00,
        ZONE = 0x01,
        ADDRESS = 0x02
    }
}
