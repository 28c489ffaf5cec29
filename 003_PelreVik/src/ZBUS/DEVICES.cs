/*
 * Gives each supported device type a numeric code. The members are not listed in numeric order, so
 * check any new code against the whole list first: C# accepts a repeated value without complaint.
 */
#pragma warning disable 1591

namespace ZBUS
{
    /// <summary>
    /// Типы устройств, программно поддерживаемых ЗЭУС-PU с одной стороны, и ПЛАТО-PU с другой.
    /// </summary>
    public enum DEVICES { 
        /// <remarks/>
	    UNKNOWN = 0,
        PH_PANEL = 0x01,
		PHE_PANEL = 0x02,
        ZEUS_AOB = 0x03,
        COMMUTATOR = 0x04,
        ZEUS_PANEL = 0x05,
		HOCHIKI_LC = 0x06,
		UNITEST_LC = 0x11,
		REMOTE_TABLE = 0x07,
        ARIADNA_PANEL = 0x0a,
        PH_ROUTER = 0x0b,
        PUMP_STATION_6 = 0x0c,
        ZEUS_RELAY_BOARD_8 = 0x0d,
        FEM_GAS = 0x0e,
        ZEUS_LC = 0x10,
        FEM_WATER = 0x13,
        FEM_FOAM = 0x14,
        ZEUS_LOCAL_PANEL = 0x15,
        PDP8_PANEL = 0x16,
        FEM_STORY = 0x17,
        FEM_AUTONOMOUS = 0x18,
        PUMP_STATION_3 = 0x19,
        PH_OUTPUT_VOLTAGE = 0x1a,
        PH_OUTPUT_RELAY = 0x1b,
        PH_INPUT = 0x1c,
        ZEUS_RELAY_BOARD_4 = 0x1d,
        MODBUS_ADAPTER_RO = 0x1e,
        MODBUS_ADAPTER_RW = 0x12,
		/// <summary>
		/// This is the only code above one byte. 0x112 (274) has the low byte 0x12, the same as
		/// MODBUS_ADAPTER_RW, so cutting it to a byte makes the two impossible to tell apart.
		/// </summary>
		MODBUS_ADAPTERMB_RW = 0x112,
		PH_C_PANEL = 0x21,
		PHE_C_PANEL = 0x08,
		PH_E_PANEL = 0x31,
		PHE_E_PANEL = 0x09,
		PH_E_ROUTER = 0x0f
    };
}
