/*
 * Pairs a PH_CB_TYPE code, fixed at construction, with display text that is looked up through
 * ZBUSBase on every read of Text.
 */
using System;

using ZBUS;

namespace PelreVik
{
    public class PHTypeItem
    {
        #region Свойства
        private PH_CB_TYPE type;

        public PH_CB_TYPE Type
        {
            get { return type; }      
        }

        public string Text
        {
            get 
            { 
                return ZBUSBase.GetPHCBStringByTypeCode(type); 
            }
        }
        #endregion

        public PHTypeItem(PH_CB_TYPE type)
        {
            this.type = type;
        }

        

       


    }
}
