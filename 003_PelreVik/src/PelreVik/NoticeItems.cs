using System;

namespace PelreVik
{
    // Элементы списков извещений для ComboBox (DisplayMember "Text", ValueMember "Notice"):
    // значение извещения и его текст (ZBUSBase.GetNoticeStringByCode, обратно - GetCodeByNoticeString).

    public class FireEventableNoticeItemIn
    {
        ZBUS.FIRE_EVENTABLE_NOTICES_IN notice;
        public ZBUS.FIRE_EVENTABLE_NOTICES_IN Notice
        {
            get { return notice; }
        }
        public string Text
        {
            get { return ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)notice); }
        }
        public FireEventableNoticeItemIn(ZBUS.FIRE_EVENTABLE_NOTICES_IN notice)
        {
            this.notice = notice;
        }
    }

    public class FireEventableNoticeItemOut
    {
        ZBUS.FIRE_EVENTABLE_NOTICES_OUT notice;
        public ZBUS.FIRE_EVENTABLE_NOTICES_OUT Notice
        {
            get { return notice; }
        }
        public string Text
        {
            get { return ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)notice); }
        }
        public FireEventableNoticeItemOut(ZBUS.FIRE_EVENTABLE_NOTICES_OUT notice)
        {
            this.notice = notice;
        }
    }

    public class FireEventableNoticeItemHochiki
    {
        ZBUS.FIRE_EVENTABLE_NOTICES_HOCHIKI notice;
        public ZBUS.FIRE_EVENTABLE_NOTICES_HOCHIKI Notice
        {
            get { return notice; }
        }
        public string Text
        {
            get { return ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)notice); }
        }
        public FireEventableNoticeItemHochiki(ZBUS.FIRE_EVENTABLE_NOTICES_HOCHIKI notice)
        {
            this.notice = notice;
        }
    }

    public class FireEventableNoticeItemAMB
    {
        ZBUS.FIRE_EVENTABLE_NOTICES_AMB notice;
        public ZBUS.FIRE_EVENTABLE_NOTICES_AMB Notice
        {
            get { return notice; }
        }
        public string Text
        {
            get { return ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)notice); }
        }
        public FireEventableNoticeItemAMB(ZBUS.FIRE_EVENTABLE_NOTICES_AMB notice)
        {
            this.notice = notice;
        }
    }

    public class FireEventableNoticeItemMaptSh8
    {
        ZBUS.FIRE_EVENTABLE_NOTICES_MaptSh8 notice;
        public ZBUS.FIRE_EVENTABLE_NOTICES_MaptSh8 Notice
        {
            get { return notice; }
        }
        public string Text
        {
            get { return ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)notice); }
        }
        public FireEventableNoticeItemMaptSh8(ZBUS.FIRE_EVENTABLE_NOTICES_MaptSh8 notice)
        {
            this.notice = notice;
        }
    }

    public class InfEventableNoticeItemMaptSh8
    {
        ZBUS.INF_EVENTABLE_NOTICES_MaptSh8 notice;
        public ZBUS.INF_EVENTABLE_NOTICES_MaptSh8 Notice
        {
            get { return notice; }
        }
        public string Text
        {
            get { return ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)notice); }
        }
        public InfEventableNoticeItemMaptSh8(ZBUS.INF_EVENTABLE_NOTICES_MaptSh8 notice)
        {
            this.notice = notice;
        }
    }

    public class NORMEventableNoticeItemMaptSh8
    {
        ZBUS.NORM_EVENTABLE_NOTICES_MaptSh8 notice;
        public ZBUS.NORM_EVENTABLE_NOTICES_MaptSh8 Notice
        {
            get { return notice; }
        }
        public string Text
        {
            get { return ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)notice); }
        }
        public NORMEventableNoticeItemMaptSh8(ZBUS.NORM_EVENTABLE_NOTICES_MaptSh8 notice)
        {
            this.notice = notice;
        }
    }

    public class ManagmentToNotice
    {
        ZBUS.MANAGEMENT_TO_NOTICES notice;
        public ZBUS.MANAGEMENT_TO_NOTICES Notice
        {
            get { return notice; }
        }
        public string Text
        {
            get { return ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)notice); }
        }
        public ManagmentToNotice(ZBUS.MANAGEMENT_TO_NOTICES notice)
        {
            this.notice = notice;
        }
    }

    public class PumpStationEventableNoticeItem
    {
        ZBUS.PUMP_STATION_NOTICES notice;
        public ZBUS.PUMP_STATION_NOTICES Notice
        {
            get { return notice; }
        }
        public string Text
        {
            get { return ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)notice); }
        }
        /// <summary>
        /// Текст условия запуска (buns_zones.condition)
        /// </summary>
        public string TextOne
        {
            get { return ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)notice); }
        }
        public PumpStationEventableNoticeItem(ZBUS.PUMP_STATION_NOTICES notice)
        {
            this.notice = notice;
        }
    }

}
