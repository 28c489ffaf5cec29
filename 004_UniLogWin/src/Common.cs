/*
 * Holds the fixed tables of a serial protocol and helpers for framing. The tables are baud rates,
 * the port names present when the type initializes, the catalogue of request, command and response
 * messages keyed by type and code, and the bit-numbered state names of the KAU and of the line
 * controller. GetCRC computes an 8-bit checksum, and CheckFullMessage and InitializeDBAU rely on a
 * buffer that ends in its own checksum byte checksumming to zero. GetMessages derives and caches a
 * filtered view of Messages, while GetArrays and HexArrayToString split and print byte buffers.
 * COMPorts is read once, so ports attached later do not appear in it.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Controls;
using UniLib.Converters;
using System.IO.Ports;
using UniLib.Enums;

namespace UniLib
{
	/// <summary>
	/// Общие элементы протокола
	/// </summary>
	public static class Common
	{
		/// <summary>
		/// Список доступных скоростей
		/// </summary>
		public static readonly List<Int32> COMSpeed = new List<int>
		                                              	{
		                                              		2400,
		                                              		4800,
		                                              		9600,
		                                              		19200,
		                                              		38400,
		                                              		57600,
		                                              		115200
		                                              	};

		/// <summary>
		/// Список доступных портов
		/// </summary>
		public static readonly List<String> COMPorts = SerialPort.GetPortNames().ToList();

		/// <summary>
		/// Список сообщений
		/// </summary>
		public static readonly List<Message> Messages = new List<Message>
		                                                {
		                                                	new Message(EMesType.Request, 1, "КС БД", "Запрос КС БД"),
		                                                	new Message(EMesType.Request, 2, "АУ не в норме", "Запрос списка АУ не в норме"),
		                                                	new Message(EMesType.Request, 3, "Список новых АУ", "Запрос списка новых АУ"),
		                                                	new Message(EMesType.Request,
		                                                	            4,
		                                                	            "Тип и ID АУ",
		                                                	            "Запрос типа и ID АУ с адресом ",
		                                                	            true),
		                                                	new Message(EMesType.Request, 5, "Читать БД", "Запрос страницы БД номер ", true),
		                                                	new Message(EMesType.Request, 6, "Битовая карта маскированных АУ", "Запрос битовой карты маскированных АУ"),
		                                                	new Message(EMesType.Request, 16, "Изменение состояния", "Запрос изменения состояния из КБ"),
		                                                	new Message(EMesType.Request, 17, "Повторить предыдущее сообщение"),
		                                                	new Message(EMesType.Request,
		                                                	            18,
		                                                	            "Состояние АУ",
		                                                	            "Запрос состояния АУ с адресом ",
		                                                	            true),
		                                                	new Message(EMesType.Request,
		                                                	            19,
		                                                	            "Запылённость",
		                                                	            "Запрос запыленности АУ со страницы номер ",
		                                                	            true),
		                                                	new Message(EMesType.Request, 20, "Количество сообщений в буфере", "Запрос количества сообщений в буфере"),

		                                                	new Message(EMesType.Command, 0x20, "Включение ИУ", "Команда включения АУ с адресом ", true),
		                                                	new Message(EMesType.Command, 0x21, "Выключение ИУ", "Команда выключения АУ с адресом ", true),
		                                                	new Message(EMesType.Command, 0x22, "Запись БД", "Команда записи страницы БД номер ", true),
		                                                	new Message(EMesType.Command,
		                                                	            0x23,
		                                                	            "Последняя страница БД",
		                                                	            "Команда записи последней страницы БД номер ",
		                                                	            true),
		                                                	new Message(EMesType.Command,
		                                                	            0x24,
		                                                	            "Данные для АУ",
		                                                	            "Передача данных для АУ с адресом ",
		                                                	            true),
		                                                	new Message(EMesType.Command, 0x25, "Маскирование АУ", true),
		                                                	new Message(EMesType.Command, 0x26, "Коммутация адресной линии", true),
		                                                	new Message(EMesType.Command, 0x27, "Изоляция КАУ от адресной линии", true),
		                                                	new Message(EMesType.Command, 0x28, "Рестарт с \"нормы\""),
		                                                	new Message(EMesType.Command, 0xF0, "Поиск новых АУ"),
		                                                	new Message(EMesType.Command, 0xF1, "Стоп поиска АУ"),
		                                                	new Message(EMesType.Command, 0xF2, "Сменить адрес АУ", true),

		                                                	new Message(EMesType.Response, 1, "КС БД", true),
		                                                	new Message(EMesType.Response, 16, "Занято"),
		                                                	new Message(EMesType.Response, 17, "Потеря сообщений"),
		                                                	new Message(EMesType.Response, 18, "Нет связи с АУ"),
		                                                	new Message(EMesType.Response, 19, "Количество сообщений в буфере", true),
		                                                	new Message(EMesType.Response, 32, "Нет изменений в состоянии"),
		                                                	new Message(EMesType.Response, 33, "Состояние КАУ"),
		                                                	new Message(EMesType.Response, 34, "Потеря связи с АУ", "Потеря связи с АУ с адресом ", true),
		                                                	new Message(EMesType.Response,
		                                                	            35,
		                                                	            "Восстановление связи с АУ",
		                                                	            "Восстановление связи с АУ с адресом ",
		                                                	            true),
		                                                	new Message(EMesType.Response, 0x24, "Данные АУ", true),
		                                                	new Message(EMesType.Response, 0x25, "Данные АУ", "Данные АУ с адресом ", true),
		                                                	new Message(EMesType.Response, 41, "Список новых АУ"),
		                                                	new Message(EMesType.Response, 42, "Битовая карта 'Нет связи с АУ'"),
		                                                	new Message(EMesType.Response, 43, "Битовая карта 'Нет внешнего питания АУ'"),
		                                                	new Message(EMesType.Response, 44, "Битовая карта 'Маскированные АУ'"),
		                                                	new Message(EMesType.Response, 48, "Старт поиска новых АУ"),
		                                                	new Message(EMesType.Response, 0x41, "Страница БД"),
		                                                	new Message(EMesType.Response, 0x42, "Последняя страница БД"),
		                                                	new Message(EMesType.Response, 0x43, "Список запыленности извещателей"),
		                                                	new Message(EMesType.Response, 0x44, "Конец списка запыленности извещателей"),
		                                                	new Message(EMesType.Response, 80, "Найдено новое АУ", "Найдено новое АУ с адресом ", true),
		                                                	new Message(EMesType.Response, 81, "Удалено новое АУ", "Удалено новое АУ с адресом ", true),
		                                                	new Message(EMesType.Response, 92, "Ошибка поиска новых АУ"),
		                                                	new Message(EMesType.Response, 93, "Маскировка сообщений АУ"),
		                                                	new Message(EMesType.Response, 112, "Прямые данные с АУ", true)
		                                                };

		/// <summary>
		/// Список состояний КАУ
		/// </summary>
		public static readonly List<State> KAUStates = new List<State>
		                                               	{
		                                               		new State(0, "БД ОК", true),
		                                               		new State(1, "Вскрытие КАУ"),
		                                               		new State(2, "Нет питания"),
		                                               		new State(3, "Разряд АКБ"),
		                                               		new State(4, "КЗ на массу"),
		                                               		new State(5, "Связь с СДИ"),
		                                               		new State(6, "Потеря событий"),
		                                               		new State(7, "Резерв"),
		                                               		new State(8, "Работа АЛ1", true),
		                                               		new State(9, "Работа АЛ2", true),
		                                               		new State(10, "КЗ АЛ1"),
		                                               		new State(11, "КЗ АЛ2"),
		                                               		new State(12, "Кольцо АЛ", true),
		                                               		new State(13, "Изоляция АЛ выкл.", true),
		                                               		new State(14, "Обрыв АЛ"),
		                                               		new State(15, "Нет связи с КЛ")
		                                               	};

		/// <summary>
		/// Список состояний контроллера линии
		/// </summary>
		public static readonly List<State> KLStates = new List<State>
		                                              	{
		                                              		new State(0, "Работа АЛ1", true),
		                                              		new State(1, "Нет ответа АУ"),
		                                              		new State(2, "Работа АЛ2", true),
		                                              		new State(3, "Рассинхронизация АЛ"),
		                                              		new State(4, "Норма", true),
		                                              		new State(5, "КЗ АЛ1"),
		                                              		new State(6, "КЗ АЛ2"),
		                                              		new State(7, "Обрыв АЛ")
		                                              	};

		/// <summary>
		/// Cache for GetMessages. It stays empty until the first call fills it, and after that the
		/// same list instance is returned to every caller.
		/// </summary>
		private static readonly List<Message> _messages = new List<Message>();

		#region Публичные методы

		/// <summary>
		/// Список сообщений без команд и данных
		/// </summary>
		/// <returns></returns>
		public static IEnumerable<Message> GetMessages()
		{
			//Если список уже заполнен, возвращаем его 
			if (_messages.Any()) return _messages;

			// Codes removed from the Request and Command entries only. Responses are always kept,
			// so the response entries with codes 0x24 and 0x25 stay even though those values are
			// listed here. Example: Request 1 passes, Request 3 is dropped, Command 0x20 passes
			// and Command 0x22 is dropped. Request codes 17, 18 and 20 appear here as 0x11, 0x12
			// and 0x14.
			byte[] exceptions = { 0x03, 0x04, 0x05, 0x06, 0x11, 0x12, 0x14, 0x22, 0x23, 0x24, 0x25 };

			//Формируем список запросов
			foreach (Message mes in Messages.Where(mes => (mes.Type != EMesType.Request && mes.Type != EMesType.Command) || !exceptions.Contains(mes.Code)))
				_messages.Add(mes);

			// Entries keep the order they have in Messages.
			return _messages;
		}

		/// <summary>
		/// Подсчет CRC
		/// </summary>
		/// <param name="buf"></param>
		/// <returns></returns>
		public static byte GetCRC(List<byte> buf)
		{
			// Starts from 0 with no final XOR, so an empty buffer returns 0, and so does a run of
			// zero bytes.
			byte result = 0;

			// Bytes are taken in list order, and each is fed least-significant bit first.
			for (int byte_counter = 0; byte_counter < buf.Count; byte_counter++)
			{
				// Works on a copy so that shifting the current byte right leaves the caller's list
				// unchanged. The copy is rebuilt from buf on every outer pass, and only index
				// byte_counter of each copy is ever shifted.
				List<byte> tempByte = new List<byte>(buf).ToList();

				// Eight passes consume the eight bits of the current byte.
				for (byte counter = 0; counter < 8; counter++)
				{
					// The low bit of tmp is the current data bit XOR the low bit of the running
					// CRC.
					byte tmp = Convert.ToByte(tempByte[byte_counter] ^ result);
					// Since result >> 1 never has its top bit set, ((result ^ 0x18) >> 1) | 0x80
					// equals (result >> 1) ^ 0x8C, the reflected form of polynomial 0x31. When the
					// low bit of tmp is 0 the CRC is only shifted. Example: result 0x00 and data
					// bit 1 give tmp bit 1, so result becomes 0x8C.
					result = Convert.ToByte((tmp & 0x01) != 0 ? (result ^ 0x18) >> 1 | 0x80 : result >> 1);
					// Moves the next data bit into position 0 for the following pass.
					tempByte[byte_counter] = (byte)(tempByte[byte_counter] >> 1);
				}
			}
			// Appending this value to the same buffer makes GetCRC over the longer buffer return
			// 0, which CheckFullMessage and InitializeDBAU rely on.
			return result;
		}

		/// <summary>
		/// Проверка буфера на достаточную длину и правильную CRC
		/// максимальная длина для синхронного СП-358 - 262 (256 + 6)
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		public static bool CheckFullMessage(List<byte> message)
		{
			// Only the checksum is tested: a frame passes when the CRC over all its bytes,
			// including the trailing CRC byte, is 0. An empty list and a list of zero bytes also
			// pass, since both give 0.
			return GetCRC(message) == 0; 
		}

		/// <summary>
		/// Разделение входного массива на несколько массивов фиксированного размера
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="input">Входная коллекция</param>
		/// <param name="number">Количество элементов в каждом подмассиве</param>
		/// <returns>Список подмассивов</returns>
		public static List<T[]> GetArrays<T>(IEnumerable<T> input, int number)
		{
			// Starting at number rather than 0 makes the group keys begin at 1; only the grouping
			// matters, because the keys are discarded.
			Int32 counter = number;

			// counter++ runs once per element, in input order, as GroupBy reads the sequence, so
			// each run of number consecutive elements shares a key. Example with number 3 and
			// seven items: counters 3 to 5 give key 1, 6 to 8 give key 2 and 9 gives key 3,
			// yielding arrays of 3, 3 and 1 elements. Empty input gives an empty list, and number
			// 0 throws DivideByZeroException when ToList enumerates.
			return input.GroupBy(b => counter++/number).Select(g => g.ToArray()).ToList();
		}

		/// <summary>
		/// Инициализация массива БД АУ
		/// </summary>
		/// <returns></returns>
		public static List<byte> InitializeDBAU()
		{
			// Five data bytes, all zero, for a new record.
			var db = new List<byte> { 0x00, 0x00, 0x00, 0x00, 0x00 };
			// GetCRC of five zero bytes is 0, so the record becomes six zero bytes and passes
			// CheckFullMessage.
			db.Add(GetCRC(db));
			return db;
		}

		/// <summary>
		/// Функция преобразования байтов в строку файла
		/// </summary>
		/// <param name="buffer"></param>
		/// <returns></returns>
		public static string HexArrayToString(IEnumerable<byte> buffer)
		{
			// Each byte becomes two uppercase hex digits with no separator, so {0x0A, 0xFF} gives
			// "0AFF"; an empty buffer gives an empty string.
			return buffer.Aggregate(string.Empty, (current, b) => current + b.ToString("X2"));
		}

		#endregion
	}
}
