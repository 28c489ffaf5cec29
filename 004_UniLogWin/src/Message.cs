using UniLib.Enums;

namespace UniLib
{
    /// <summary>
    /// Сообщение для кнопок интерфейса, для формирования полей данных, для логирования
    /// </summary>
    public class Message
    {
        /// <summary>
        /// Тип сообщения
        /// </summary>
        public EMesType Type { get; set; }
        /// <summary>
        /// Код сообщения
        /// </summary>
        public byte Code { get; set; }
        /// <summary>
        /// Добавлять дополнительные параметры или нет
        /// </summary>
        public bool AddParams { get; set; }
        /// <summary>
        /// Имя сообщения
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Для отображения списка
        /// </summary>
        public string FullMessage { get; set; }

        /// <summary>
        /// ap defaults to true, so AddParams is on unless a caller turns it off.
        /// </summary>
        public Message(EMesType type, byte code, string name, string fullMessage, bool ap = true)
        {
            Type = type;
            Code = code;
            Name = name;
            FullMessage = fullMessage;
            AddParams = ap;
        }

        /// <summary>
        /// Uses the name as FullMessage too, so the list shows the same text as Name.
        /// </summary>
        public Message(EMesType type, byte code, string name, bool ap = true)
            : this(type, code, name, name, ap)
        {
        }

        /// <summary>
        /// Returns only Name, so string conversions and list displays show the short name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

    }
}
