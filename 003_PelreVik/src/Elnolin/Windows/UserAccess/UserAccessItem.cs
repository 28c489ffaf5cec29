/*
 * Wraps one ZBUS.ZEUS_USER_ACCESS value, exposing it read-only together with display text taken
 * from ZBUS.ZBUSBase.
 */
namespace Elnolin {
    internal sealed class UserAccessItem {
        private ZBUS.ZEUS_USER_ACCESS _access;

        public UserAccessItem(ZBUS.ZEUS_USER_ACCESS access) {
            this._access = access;
        }

        public ZBUS.ZEUS_USER_ACCESS Access {
            get {
                return this._access;
            }
        }

        public string Text {
            get {
                // The text is looked up again on every read rather than stored.
                return ZBUS.ZBUSBase.GetZeusUserStringByCode(this._access);
            }
        }
    }
}
