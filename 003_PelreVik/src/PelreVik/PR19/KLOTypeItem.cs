using System;

namespace PelreVik.PR19
{
    /// <summary>
    /// KLO type item
    /// </summary>
    public class KLOTypeItem
    {
        /// <summary>
        /// Assigned only in the constructor, so an item's type never changes.
        /// </summary>
        private ZBUS.ZEUS_KLO_TYPE type;
        /// <summary>
        /// KLO type.
        /// </summary>
        public ZBUS.ZEUS_KLO_TYPE Type { get { return this.type; } }

        /// <summary>
        /// Text
        /// </summary>
        public string Text
        {
            get
            {
                // Looked up on every read rather than stored, so it reflects whatever ZBUSBase
                // returns for this type at the time.
                return ZBUS.ZBUSBase.GetZeusKLOStringByTypeCode(this.type);
            }
        }

        /// <summary>
        /// KLO type item
        /// </summary>
        /// <param name="type">type</param>
        public KLOTypeItem(ZBUS.ZEUS_KLO_TYPE type)
        {
            this.type = type;
        }
    }
}
