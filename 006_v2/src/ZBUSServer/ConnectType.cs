namespace ZBUSServer
{
    public enum ConnectType
    {
        RS232 = 0x01,   // то же, что COM (имена 003); объявлены до COM, чтобы ToString() давал "COM"
        RS232c = 0x01,
        COM = 0x01,
        TCP = 0x02,
        UDP = 0x03
    }
}
