/*
 * Four small wrapper classes each hold one ZBUS code value and pair it with its display string.
 * The Type property returns the stored code, and Text asks a ZBUSBase lookup method for that
 * code's string. The string is fetched again on every read and is not stored.
 */
using System;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik
{
    public class CBTypeItem
    {
        /// <summary>
        /// The only constructor overwrites this default, so it is never seen after construction.
        /// </summary>
        private ZEUS_CB_TYPE _type = new ZEUS_CB_TYPE();
        public ZEUS_CB_TYPE Type
        {
            get { return _type; }
        }
        public String Text
        {
            // Whatever the lookup returns for an unknown code is passed through unchanged.
            get { return ZBUSBase.GetZeusCBStringByTypeCode(_type); }
        }
        public CBTypeItem(ZEUS_CB_TYPE type)
        {
            this._type = type;
        }
    }


    public class PR_KLOTypeItem
    {
        private ZEUS_PR_KLO_TYPE _type = new ZEUS_PR_KLO_TYPE();
        public ZEUS_PR_KLO_TYPE Type
        {
            get { return _type; }
        }
        public String Text
        {
            // The same pattern applies, with the KLO lookup.
            get { return ZBUSBase.GetZeusKloPRStringByCode(_type); }
        }
        public PR_KLOTypeItem(ZEUS_PR_KLO_TYPE type)
        {
            this._type = type;
        }
    }
    public class PR_MAPTTypeItem
    {
        private ZEUS_PR_MAPT_TYPE _type = new ZEUS_PR_MAPT_TYPE();
        public ZEUS_PR_MAPT_TYPE Type
        {
            get { return _type; }
        }
        public String Text
        {
            // The same pattern applies, with the MAPT lookup.
            get { return ZBUSBase.GetZeusMAPTPRStringByCode(_type); }
        }
        public PR_MAPTTypeItem(ZEUS_PR_MAPT_TYPE type)
        {
            this._type = type;
        }
    }
    public class PR_AMTypeItem
    {
        private ZEUS_PR_AM_TYPE _type = new ZEUS_PR_AM_TYPE();
        public ZEUS_PR_AM_TYPE Type
        {
            get { return _type; }
        }
        public String Text
        {
            // The same pattern applies, with the AM lookup.
            get { return ZBUSBase.GetZeusAMPRStringByCode(_type); }
        }
        public PR_AMTypeItem(ZEUS_PR_AM_TYPE type)
        {
            this._type = type;
        }
    }
}
