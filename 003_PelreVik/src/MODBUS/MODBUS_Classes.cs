/*
 * Defines MODBUS device kinds and byte-sized serial parity and stop-bit codes.
 */
using System.Xml.Serialization;


namespace MODBUS
{
    public enum  MODBUSDEVICES
    {
        UNKNOWN,
        ADAPTER,
        FIRE_ALERT,
        ASUTP,
        SMIS,
        ADAPTER_S,
        EP4
    }


  /// <summary>
  /// Values count from zero in order, so NONE is 0 and MARK is 5.
  /// </summary>
  public enum ParityInd : byte { NONE,ODD, EVEN, OFF,SPACE,MARK}
  public enum StopBitsInd : byte {ONESTOPBITS,ONE5STOPBITS, TWOSTOPBITS}
}
