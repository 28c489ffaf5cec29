namespace ZBUS
{
	/// <summary>
	/// Используемые протоколы связи
	/// </summary>
    public enum ADAPTER_PROTOCOL
    {
		/// <summary>
		/// RTU
		/// </summary> 
        RTU,
		/// <summary>
		/// MODBUS TCP протокол
		/// </summary> 
        TCP
    }
}
