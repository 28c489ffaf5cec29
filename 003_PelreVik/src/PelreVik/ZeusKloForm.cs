/*
 * Checks whether a loop type may be placed in a zone type and tells the user why not. A loop
 * marked not used passes every check before the zone type is looked at. On a mismatch it shows a
 * modal error dialog and then returns false.
 */
using System.Windows.Forms;

namespace PelreVik
{
    public class ZeusKloForm : Form
    {
		public ZeusKloForm()
		{
		}

		/// <summary>
		/// Проверка типов ШС и зоны на совместимость
		/// </summary>
		public static bool CheckLoopZoneCompatibility(ZBUS.ZEUS_ZONE_TYPE ztype, ZBUS.ZEUS_LOOP_TYPE ltype)
		{
			/// Пропустим ШС недоступным
			if (ltype == ZBUS.ZEUS_LOOP_TYPE.ZEUSLOOP_NOT_USED)
				return true;
			/// Проверим типы
			switch (ztype)
			{
				/// Тревожные зоны: тревожный и тревожный с тихой
				case ZBUS.ZEUS_ZONE_TYPE.ZEUSZONE_ALARM:
					if (ltype != ZBUS.ZEUS_LOOP_TYPE.ZEUSLOOP_ALARM &&
						ltype != ZBUS.ZEUS_LOOP_TYPE.ZEUSLOOP_QUIET_ALARM)
					{
						// The dialog blocks until OK is pressed, so the caller gets false only
						// after the user has seen the reason.
						System.Windows.Forms.MessageBox.Show(
							"В тревожную зону можно добавить шлейфы типов:\r\n" +
							" - тревожный;\r\n" +
							" - тревожный с тихой тревогой;",
							"Ошибка",
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
						return false;
					}
					// A matching type leaves the switch and reaches the shared return true.
					break;
				/// Контрольная зона: контроля
				case ZBUS.ZEUS_ZONE_TYPE.ZEUSZONE_CONTROL:
					if (ltype != ZBUS.ZEUS_LOOP_TYPE.ZEUSLOOP_CONTROL)
					{
						System.Windows.Forms.MessageBox.Show(
							"В зону контроля можно добавить шлейфы типов:\r\n" +
							" - контроля;",
							"Ошибка",
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
						return false;
					}
					break;
				/// Охранная зона: немедленной тревоги, входа / выхода, прохода
				case ZBUS.ZEUS_ZONE_TYPE.ZEUSZONE_GUARD:
					// A guard zone accepts three loop types. For example, an alarm loop fails all
					// three tests, so its dialog lists the allowed types.
					if (ltype != ZBUS.ZEUS_LOOP_TYPE.ZEUSLOOP_GUARD &&
						ltype != ZBUS.ZEUS_LOOP_TYPE.ZEUSLOOP_ENTEREXIT &&
						ltype != ZBUS.ZEUS_LOOP_TYPE.ZEUSLOOP_PASS)
					{
						System.Windows.Forms.MessageBox.Show(
							"В зону охраны можно добавить шлейфы типов:\r\n" +
							" - немедленной тревоги;\r\n" +
							" - входа / выхода;\r\n" +
							" - прохода;",
							"Ошибка",
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
						return false;
					}
					break;
				/// Технологическая зона: технологический
				case ZBUS.ZEUS_ZONE_TYPE.ZEUSZONE_INFORMATIONAL:
					if (ltype != ZBUS.ZEUS_LOOP_TYPE.ZEUSLOOP_INFORMATION)
					{
						System.Windows.Forms.MessageBox.Show(
							"В технологическую зону можно добавить шлейфы типов:\r\n" +
							" - технологический;",
							"Ошибка",
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
						return false;
					}
					break;
			}
			// Zone types with no case here, and matched cases, accept any loop type.
			return true;
		}
    }
}
