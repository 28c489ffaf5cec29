/*
 * Holds one ZEUS_KLO_TYPE value and pairs it with display text, which ZBUSBase looks up on each
 * read of Text rather than storing.
 */
using System;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik.PR20
{
    /// <summary>
    /// KLO類型選項
    /// </summary>
    public class KLOTypeItem
    {
        /// <summary>
        /// Set only by the constructor, so Type never changes after construction.
        /// </summary>
        private ZEUS_KLO_TYPE type;
        /// <summary>
        /// 取回KLO類型值
        /// </summary>
        public ZEUS_KLO_TYPE Type { get { return type; } }
        /// <summary>
        /// 取回顯示文字
        /// </summary>
        public string Text { get { return ZBUS.ZBUSBase.GetZeusKLOStringByTypeCode(type); } }
        public KLOTypeItem(ZEUS_KLO_TYPE type)
        {
            this.type = type;
        }
    }
}
