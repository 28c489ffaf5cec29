/*
 * Three abonent addressing modes, numbered 1 to 3: address, zone and address selection.
 */
namespace ZBUSServer
{
    public enum ZBUS_CommandReseiver
    {
        ABONENT_ADDRESS = 0x01,
        ABONENT_ZONE = 0x02,
        ABONENT_ADDRESS_SELECTION = 0x03
    }
}
