/*
 * Maps parity codes and ModBus device types to fixed display labels and back, so a user interface
 * can show a name and recover the code from a chosen label. Both directions switch on the same
 * constants, so editing a label keeps the two lookups in step.
 */
namespace MODBUS {
	public sealed class MODBUSBase {
		#region Строковые константы

		// Строки для чётности
		private const string Parity_None = "Не задан";
		/// <summary>
		/// Each label must stay distinct, because the reverse lookups switch on the text and C#
		/// rejects duplicate case labels.
		/// </summary>
		private const string Parity_Odd = "Чет";
		private const string Parity_Even = "Нечет";
		private const string Parity_Off = "Отключен";
		private const string Parity_Space = "Всегда 0";
		private const string Parity_Mark = "Всегда 1";

		// Строки для типов устройств
		private const string DEVSTR_UNKNOWN = "Неизвестное устройство";
		private const string DEVSTR_ADAPTER = "Устройство ModBus";
		private const string DEVSTR_ADAPTER_S = "Адаптер ModBus";
		private const string DEVSTR_FIRE_ALERT = "Пожарный извещатель";
		private const string DEVSTR_ASUTP = "Система АСУТП";
		private const string DEVSTR_SMIS = "Система СМИС (региональный мониторинг)";
		private const string DEVSTR_EP4 = "Электроприводы серии ЭП4";

		#endregion

		#region Строковые методы

		/// <summary>
		/// Unmapped codes fall back to the NONE label, so the result is never null.
		/// </summary>
		public static string GetParityStringByCode(ParityInd ind) {
			switch(ind) {
				case ParityInd.EVEN:
					return Parity_Even;
				case ParityInd.MARK:
					return Parity_Mark;
				case ParityInd.NONE:
					return Parity_None;
				case ParityInd.ODD:
					return Parity_Odd;
				case ParityInd.OFF:
					return Parity_Off;
				case ParityInd.SPACE:
					return Parity_Space;
				default:
					return Parity_None;
			}
		}
		/// <summary>
		/// Matching is exact and case-sensitive; any unknown text, including null, yields NONE.
		/// </summary>
		public static ParityInd GetCodeByParityStringM(string str) {
			switch(str) {
				case Parity_Even:
					return ParityInd.EVEN;
				case Parity_Mark:
					return ParityInd.MARK;
				case Parity_None:
					return ParityInd.NONE;
				case Parity_Odd:
					return ParityInd.ODD;
				case Parity_Off:
					return ParityInd.OFF;
				case Parity_Space:
					return ParityInd.SPACE;
				default:
					return ParityInd.NONE;
			}
		}

		/// <summary>
		/// Any type without its own case, including UNKNOWN, gets the generic unknown-device label.
		/// </summary>
		public static string GetTypeStringByCode(MODBUSDEVICES devtype) {
			switch(devtype) {
				case MODBUSDEVICES.EP4:
					return DEVSTR_EP4;
				case MODBUSDEVICES.ADAPTER:
					return DEVSTR_ADAPTER;
				case MODBUSDEVICES.ADAPTER_S:
					return DEVSTR_ADAPTER_S;
				case MODBUSDEVICES.FIRE_ALERT:
					return DEVSTR_FIRE_ALERT;
				case MODBUSDEVICES.ASUTP:
					return DEVSTR_ASUTP;
				case MODBUSDEVICES.SMIS:
					return DEVSTR_SMIS;
				default:
					return DEVSTR_UNKNOWN;
			}
		}
		/// <summary>
		/// Inverse of GetTypeStringByCode; unrecognised text maps to UNKNOWN, so a round trip of a
		/// listed type returns the same code.
		/// </summary>
		public static MODBUSDEVICES GetCodeByTypeStringM(string str) {
			switch(str) {
				case DEVSTR_EP4:
					return MODBUSDEVICES.EP4;
				case DEVSTR_ADAPTER:
					return MODBUSDEVICES.ADAPTER;
				case DEVSTR_ADAPTER_S:
					return MODBUSDEVICES.ADAPTER_S;
				case DEVSTR_FIRE_ALERT:
					return MODBUSDEVICES.FIRE_ALERT;
				case DEVSTR_ASUTP:
					return MODBUSDEVICES.ASUTP;
				case DEVSTR_SMIS:
					return MODBUSDEVICES.SMIS;
				default:
					return MODBUSDEVICES.UNKNOWN;
			}
		}

		#endregion
	}
}
