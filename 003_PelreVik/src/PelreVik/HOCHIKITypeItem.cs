/*
 * Wraps a ZBUS.HOCHIKIDEVICES value so it can be shown with display text, which Text looks up from
 * the code on each read.
 */
using System;

namespace PelreVik
{
    public class HOCHIKITypeItem
    {
        ZBUS.HOCHIKIDEVICES type;
        public ZBUS.HOCHIKIDEVICES Type
        {
            get { return type; }
        }
        public string Text
        {
            get { return ZBUS.HOCHIKIBase.GetTypeStringByCode(type); }
        }
        public HOCHIKITypeItem(ZBUS.HOCHIKIDEVICES type)
        {
            this.type = type;
        }
    }
}
