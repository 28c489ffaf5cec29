namespace ZBUSServer
{
    public enum ConnectType
    {
        COM = 0x01,
        TCP = 0x02,
        UDP = 0x03
    }
}
