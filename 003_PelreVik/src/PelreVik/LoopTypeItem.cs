using System;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// 区域类型选择列表项
    /// </summary>
    public class LoopTypeItem
    {
        /// <summary>
        /// 区域类型枚举值
        /// </summary>
        private ZEUS_LOOP_TYPE type;
        /// <summary>
        /// 获取区域类型枚举值
        /// </summary>
        public ZEUS_LOOP_TYPE Type
        {
            get { return type; }
        }
        /// <summary>
        /// 获取区域类型文本
        /// </summary>
        public string Text
        {
            // Looked up on every read, not cached, so the text reflects the lookup at that moment.
            get { return ZBUSBase.GetZeusLoopTypeStringByCode(type); }
        }
        /// <summary>
        /// 构造[区域类型选择列表项]
        /// </summary>
        public LoopTypeItem(ZEUS_LOOP_TYPE type)
        {
            // Set only here, so an item's type never changes afterwards.
            this.type = type;
        }
    }
}
