/*
 * Translates a ZBus notice code into the human-readable text used when the notice is logged or
 * shown. The single static method switches on the NOTICES value and copies out the matching
 * message: most come from the NSTR_ string members, and a few are written inline. It keeps no
 * state and needs no prior setup, so it can be called from anywhere and in any order. Any code
 * that has no case falls to a default branch, which writes a diagnostic entry to the user log and
 * returns the generic NSTR_EVENT_DEFAULT text.
 */
namespace ZBUS
{
    /// <summary>
    /// Строки сообщений событий ZBus
    /// </summary>
    public sealed partial class ZBUSBase
    {
        /// <summary>
        /// Returns the display text for one notice code by taking exactly one switch branch. A
        /// mapped code gives its fixed message with no side effect, while an unmapped code also
        /// writes a user log entry. Because C# string concatenation treats a null operand as empty,
        /// the result is never null, even if an NSTR_ member were null.
        /// </summary>
        public static string GetKodeNoticeStringByCode(NOTICES notice)
        {
            // Starts empty, and every branch appends exactly once, so the returned text is just
            // the selected message; a branch that forgot to append would return an empty string
            // rather than fail.
            string strOut = "";
            // Case labels on an enum must be distinct constants, so the compiler rejects a
            // duplicate entry. Since every branch ends in break, the order of the cases does not
            // change the result; they are only grouped by kind (faults, events, fire/alarm,
            // errors, states).
            switch (notice)
            {     
                // The only FIRE_ code listed ahead of the FAULT_ group; its position has no effect
                // on lookup.
                case NOTICES.FIRE_RESET_DO: strOut += NSTR_FIRE_RESET_DO; break;
                case NOTICES.FAULT_INNER: strOut += NSTR_FAULT_INNER; break;
                case NOTICES.FAULT_USER: strOut += NSTR_FAULT_USER; break;
                case NOTICES.FAULT_NOT_ACTIVE: strOut += NSTR_FAULT_NOT_ACTIVE; break;
                case NOTICES.FAULT_NOT_INACTIVE: strOut += NSTR_FAULT_NOT_INACTIVE; break;
                case NOTICES.FAULT_SHORT_CIRCUIT: strOut += NSTR_FAULT_SHORT_CIRCUIT; break;
                case NOTICES.FAULT_OPEN_CIRCUIT: strOut += NSTR_FAULT_OPEN_CIRCUIT; break;
                case NOTICES.FAULT_SHORT_OR_OPEN_CIRCUIT: strOut += NSTR_FAULT_SHORT_OR_OPEN_CIRCUIT; break;
                case NOTICES.FAULT_MAINS_POWER: strOut += NSTR_FAULT_MAINS_POWER; break;
                case NOTICES.FAULT_EXTENDED_POWER: strOut += NSTR_FAULT_EXTENDED_POWER; break;
                case NOTICES.FAULT_CALIBRATION_OR_OPERATION: strOut += NSTR_FAULT_CALIBRATION_OR_OPERATION; break;
                case NOTICES.FAULT_RESERVE_POWER: strOut += NSTR_FAULT_RESERVE_POWER; break;
                case NOTICES.FAULT_UNAUTHORIZED_ACCESS: strOut += NSTR_FAULT_UNAUTHORIZED_ACCESS; break;
                case NOTICES.FAULT_BAD_CONNECTION_LINE: strOut += NSTR_FAULT_BAD_CONNECTION_LINE; break;
                case NOTICES.FAULT_DRIVE_CONTROL_BOX: strOut += NSTR_FAULT_DRIVE_CONTROL_BOX; break;
                case NOTICES.FAULT_BAD_TYPE: strOut += NSTR_FAULT_BAD_TYPE; break;
                case NOTICES.FAULT_DOUBLE_ADDRESS: strOut += NSTR_FAULT_DOUBLE_ADDRESS; break;
                // One of the few codes whose text is a literal here instead of an NSTR_ member, so
                // changing the NSTR_ strings will not change this message, and it must be edited
                // in place.
                case NOTICES.FAULT_UNKNOWN_DEVICE: strOut += "Неизвестное устройство"; break;
                case NOTICES.FAULT_CONNECTION_LOST: strOut += NSTR_FAULT_CONNECTION_LOST; break;
                case NOTICES.FAULT_BAD_CONFIG: strOut += NSTR_FAULT_BAD_CONFIG; break;
                case NOTICES.FAULT_OPENING: strOut += NSTR_FAULT_OPENING; break;
                case NOTICES.FAULT_DRIVE_CIRCUITS: strOut += NSTR_FAULT_DRIVE_CIRCUITS; break;
                case NOTICES.FAULT_VALVE_BLOCKED: strOut += NSTR_FAULT_VALVE_BLOCKED; break;
                case NOTICES.FAULT_WATER_LEAKING: strOut += NSTR_FAULT_WATER_LEAKING; break;
                case NOTICES.FAULT_NOT_ENOUGH_EXTINGUISHER: strOut += NSTR_FAULT_NOT_ENOUGH_EXTINGUISHER; break;
                case NOTICES.FAULT_DRIVE_FAIL: strOut += NSTR_FAULT_DRIVE_FAIL; break;
                case NOTICES.FAULT_DRIVE_BLOCKED: strOut += NSTR_FAULT_DRIVE_BLOCKED; break;
                case NOTICES.FAULT_EXTINGUISHER_OVERFLOW: strOut += NSTR_FAULT_EXTINGUISHER_OVERFLOW; break;
                case NOTICES.FAULT_MAIN_POWER_SOURCE_FAIL: strOut += NSTR_FAULT_MAIN_POWER_SOURCE_FAIL; break;
                case NOTICES.FAULT_RESERVE_POWER_SOURCE_FAIL: strOut += NSTR_FAULT_RESERVE_POWER_SOURCE_FAIL; break;
                case NOTICES.FAULT_PUMP_STATION: strOut += NSTR_FAULT_PUMP_STATION; break;
                case NOTICES.FAULT_WATER_LEVEL_ALARM: strOut += NSTR_FAULT_WATER_LEVEL_ALARM; break;
                case NOTICES.FAULT_AIR_PRESSURE_ALARM: strOut += NSTR_FAULT_AIR_PRESSURE_ALARM; break;
                // FAULT_D_CONTROL_NOT_GO here and EVENT_D_CONTROL_GO in the event group are
                // separate codes with separate texts, so a change to one wording does not carry
                // over to the other.
                case NOTICES.FAULT_D_CONTROL_NOT_GO: strOut += NSTR_FAULT_D_CONTROL_NOT_GO; break;
                case NOTICES.FAULT_POWER_FAIL: strOut += NSTR_FAULT_POWER_FAIL; break;
                case NOTICES.FAULT_WATER_GO: strOut += NSTR_FAULT_WATER_GO; break;
                case NOTICES.FAULT_COMMON: strOut += NSTR_FAULT_COMMON; break;
                case NOTICES.FAULT_TEMPERATURE: strOut += NSTR_FAULT_TEMPERATURE; break;
                case NOTICES.FAULT_MAINTENANCE_REQUIRED: strOut += NSTR_FAULT_MAINTENANCE_REQUIRED; break;
                // The EVENT_ codes here and the later EVENT_ block form a single enum and switch;
                // splitting them only affects readability, not which text is chosen.
                case NOTICES.EVENT_CONFIG_ERASED: strOut += NSTR_EVENT_CONFIG_ERASED; break;
                case NOTICES.EVENT_RESERVE_MODE_CHANGED: strOut += NSTR_EVENT_RESERVE_MODE_CHANGED; break;
                case NOTICES.EVENT_ZEUS_ZONE_CHANGED: strOut += NSTR_EVENT_ZEUS_ZONE_CHANGED; break;
                case NOTICES.EVENT_NOT_ENOUGH_EXTINGUISHER: strOut += NSTR_EVENT_NOT_ENOUGH_EXTINGUISHER; break;
                case NOTICES.EVENT_UNAUTHORIZED_ACCESS: strOut += NSTR_EVENT_UNAUTHORIZED_ACCESS; break;
                case NOTICES.EVENT_CORRECT_WATER_LEVEL: strOut += NSTR_EVENT_CORRECT_WATER_LEVEL; break;
                case NOTICES.EVENT_FIRE_OFF_SUBSTANCE: strOut += NSTR_EVENT_FIRE_OFF_SUBSTANCE; break;
                case NOTICES.EVENT_CLOSED_DOOR: strOut += NSTR_EVENT_CLOSED_DOOR; break;
                case NOTICES.EVENT_D_CONTROL_GO: strOut += NSTR_EVENT_D_CONTROL_GO; break;
                case NOTICES.EVENT_PUSK_STOP: strOut += NSTR_EVENT_PUSK_STOP; break;
                case NOTICES.EVENT_POWER_RESTORE: strOut += NSTR_EVENT_POWER_RESTORE; break;
                case NOTICES.EVENT_VALVE_CLOSED: strOut += NSTR_EVENT_VALVE_CLOSED; break;
                case NOTICES.EVENT_PUSK_COMMAND_CANCEL: strOut += NSTR_EVENT_PUSK_COMMAND_CANCEL; break;
                // The three fire levels each get their own text, so a caller can tell them apart
                // in the log by the message alone.
                case NOTICES.FIRE_1: strOut += NSTR_FIRE_1; break;
                case NOTICES.FIRE_2: strOut += NSTR_FIRE_2; break;
                case NOTICES.FIRE_3: strOut += NSTR_FIRE_3; break;
                // Plain ALARM uses an inline literal, while its silent and aggression variants use
                // NSTR_ members.
                case NOTICES.ALARM: strOut += "Тревога"; break;
                case NOTICES.ALARM_SILENT: strOut += NSTR_ALARM_SILENT; break;
                case NOTICES.ALARM_AGGRESSION: strOut += NSTR_ALARM_AGGRESSION; break;
                case NOTICES.PUMP_STATION_START: strOut += NSTR_PUMP_STATION_START; break;
                case NOTICES.ERROR_BAD_COMMAND: strOut += NSTR_ERROR_BAD_COMMAND; break;
                case NOTICES.ERROR_COMMAND_BUFFER_OVERFLOW: strOut += NSTR_ERROR_COMMAND_BUFFER_OVERFLOW; break;
                case NOTICES.ERROR_BAD_MODE: strOut += NSTR_ERROR_BAD_MODE; break;
                case NOTICES.ERROR_LOGIN: strOut += NSTR_ERROR_LOGIN; break;
                case NOTICES.ERROR_BAD_ADDRESS: strOut += NSTR_ERROR_BAD_ADDRESS; break;
                case NOTICES.ERROR_UNCONFIGURABLE_ADDRESS: strOut += NSTR_ERROR_UNCONFIGURABLE_ADDRESS; break;
                // The constant name differs from the enum member (ERROR_UNDER_PRIVILIGIES maps to
                // NSTR_ERROR_PRIVILIGIES), so a search for the member's own name will not locate
                // its text.
                case NOTICES.ERROR_UNDER_PRIVILIGIES: strOut += NSTR_ERROR_PRIVILIGIES; break;
                case NOTICES.ERROR_MODE_ALREADY_SET: strOut += NSTR_ERROR_MODE_ALREADY_SET; break;
                case NOTICES.ERROR_PAROL_SET: strOut += NSTR_ERROR_PAROL_SET; break;
                case NOTICES.STATE_ADDRESS: strOut += NSTR_STATE_ADDRESS; break;
                case NOTICES.STATE_CONFIG_PAGE: strOut += NSTR_STATE_CONFIG_PAGE; break;
                case NOTICES.STATE_DATETIME: strOut += NSTR_STATE_DATETIME; break;
                case NOTICES.STATE_LOG_PAGE: strOut += NSTR_STATE_LOG_PAGE; break;
                case NOTICES.STATE_ZONE: strOut += NSTR_STATE_ZONE; break;
                case NOTICES.STATE_GROUP: strOut += NSTR_STATE_GROUP; break;
                case NOTICES.STATE_LOG: strOut += NSTR_STATE_LOG; break;
                case NOTICES.STATE_USER_PAGE: strOut += NSTR_STATE_USER_PAGE; break;
                case NOTICES.STATE_QUERY: strOut += NSTR_STATE_QUERY; break;
                // GET_REJIM_CHANGE sits among the STATE_ codes but is mapped like any other case;
                // its placement has no effect.
                case NOTICES.GET_REJIM_CHANGE: strOut += NSTR_GET_REJIM_CHANGE; break;
                case NOTICES.STATE_TYPE: strOut += NSTR_STATE_TYPE; break;
                case NOTICES.STATE_SERIAL_NUMBER: strOut += NSTR_STATE_SERIAL_NUMBER; break;
                case NOTICES.EVENT_RESET: strOut += NSTR_EVENT_RESET; break;
                case NOTICES.EVENT_MASK_SET: strOut += NSTR_EVENT_MASK_SET; break;
                case NOTICES.EVENT_OUTPUT_ACTIVE: strOut += NSTR_EVENT_OUTPUT_ACTIVE; break;
                case NOTICES.EVENT_OUTPUT_INACTIVE: strOut += NSTR_EVENT_OUTPUT_INACTIVE; break;
                case NOTICES.EVENT_INPUT_ACTIVE: strOut += NSTR_EVENT_INPUT_ACTIVE; break;
                case NOTICES.EVENT_INPUT_INACTIVE: strOut += NSTR_EVENT_INPUT_INACTIVE; break;
                case NOTICES.EVENT_MASK_CLEAR: strOut += NSTR_EVENT_MASK_CLEAR; break;
                case NOTICES.EVENT_FIRE_RESET_RESULT: strOut += NSTR_EVENT_FIRE_RESET_RESULT; break;
                case NOTICES.EVENT_PRIMARY_START_CONFIRM: strOut += NSTR_EVENT_PRIMARY_START_CONFIRM; break;
                case NOTICES.EVENT_START_COUNTDOWN: strOut += NSTR_EVENT_START_COUNTDOWN; break;
                case NOTICES.EVENT_EQUIPMENT_CONFIRM: strOut += NSTR_EVENT_EQUIPMENT_CONFIRM; break;
                case NOTICES.EVENT_EQUIPMENT_CONFIRM_TIMEOUT: strOut += NSTR_EVENT_EQUIPMENT_CONFIRM_TIMEOUT; break;
                case NOTICES.EVENT_CONFIG_MODE_SET: strOut += NSTR_EVENT_CONFIG_MODE_SET; break;
                case NOTICES.EVENT_DATETIME_CHANGED: strOut += NSTR_EVENT_DATETIME_CHANGED; break;
                case NOTICES.EVENT_INITIALIZATION_DONE: strOut += NSTR_EVENT_INITIALIZATION_DONE; break;
                // The four AUTOSTART codes come as on/off and blocked/unblocked pairs, each with
                // its own text, so each paired state change shows a different message.
                case NOTICES.EVENT_AUTOSUMMER_CHANGED: strOut += NSTR_EVENT_AUTOSUMMER_CHANGED; break;
                case NOTICES.EVENT_AUTOSTART_OFF: strOut += NSTR_EVENT_AUTOSTART_OFF; break;
                case NOTICES.EVENT_AUTOSTART_ON: strOut += NSTR_EVENT_AUTOSTART_ON; break;
                case NOTICES.EVENT_AUTOSTART_BLOCKED: strOut += NSTR_EVENT_AUTOSTART_BLOCKED; break;
                case NOTICES.EVENT_AUTOSTART_UNBLOCKED: strOut += NSTR_EVENT_AUTOSTART_UNBLOCKED; break;
                case NOTICES.EVENT_EXTINGUISH_DONE: strOut += NSTR_EVENT_EXTINGUISH_DONE; break;
                case NOTICES.EVENT_EXTINGUISH_FAIL: strOut += NSTR_EVENT_EXTINGUISH_FAIL; break;
                case NOTICES.EVENT_START_COMMAND: strOut += NSTR_EVENT_START_COMMAND; break;
                case NOTICES.EVENT_VALVE_NOT_CLOSED: strOut += NSTR_EVENT_VALVE_NOT_CLOSED; break;
                case NOTICES.EVENT_VALVE_OPENED: strOut += NSTR_EVENT_VALVE_OPENED; break;
                case NOTICES.EVENT_MAINS_POWER_RESTORE: strOut += NSTR_EVENT_MAINS_POWER_RESTORE; break;
                case NOTICES.EVENT_RESERVE_POWER_RESTORE: strOut += NSTR_EVENT_RESERVE_POWER_RESTORE; break;
                case NOTICES.EVENT_FIRST_LEVEL_PASSWORD_CHANGED: strOut += NSTR_EVENT_FIRST_LEVEL_PASSWORD_CHANGED; break;
                case NOTICES.EVENT_SECOND_LEVEL_PASSWORD_CHANGED: strOut += NSTR_EVENT_SECOND_LEVEL_PASSWORD_CHANGED; break;
                // Setting and removing protection, and sabotage just below, use inline literals,
                // so these texts are not shared with any NSTR_ member.
                case NOTICES.EVENT_PROTECTION_SET: strOut += "Поставлено на охрану"; break;
                case NOTICES.EVENT_PROTECTION_RESET: strOut += "Снято с охраны"; break;
                case NOTICES.EVENT_FIRE_RESET: strOut += NSTR_EVENT_FIRE_RESET; break;
                case NOTICES.EVENT_FAULT_RESET: strOut += NSTR_EVENT_FAULT_RESET; break;
                case NOTICES.EVENT_SABOTAGE: strOut += "Саботаж"; break;
                case NOTICES.EVENT_PANEL_LOCKED: strOut += NSTR_EVENT_PANEL_LOCKED; break;
                // The *_RESET_RESULT cases have their own texts, separate from the plain reset
                // events such as EVENT_FIRE_RESET and EVENT_FAULT_RESET above.
                case NOTICES.EVENT_ALARM_RESET_RESULT: strOut += NSTR_EVENT_ALARM_RESET_RESULT; break;
                case NOTICES.EVENT_SABOTAGE_RESET_RESULT: strOut += NSTR_EVENT_SABOTAGE_RESET_RESULT; break;
                case NOTICES.EVENT_PANEL_LOCK_RESET_RESULT: strOut += NSTR_EVENT_PANEL_LOCK_RESET_RESULT; break;
                case NOTICES.EVENT_FAULT_RESET_RESULT: strOut += NSTR_EVENT_FAULT_RESET_RESULT; break;
                case NOTICES.EVENT_CONNECTION_RESTORE: strOut += NSTR_EVENT_CONNECTION_RESTORE; break;
                case NOTICES.EVENT_TEST_STARTED: strOut += NSTR_EVENT_TEST_STARTED; break;
                case NOTICES.EVENT_PUMP_STATION_FAIL: strOut += NSTR_EVENT_PUMP_STATION_FAIL; break;
                case NOTICES.EVENT_PUMP_STATION_STOP: strOut += NSTR_EVENT_PUMP_STATION_STOP; break;
                case NOTICES.EVENT_DRENAGE_LEVEL_FAIL: strOut += NSTR_EVENT_DRENAGE_LEVEL_FAIL; break;
                case NOTICES.EVENT_DRIVE_STARTED: strOut += NSTR_EVENT_DRIVE_STARTED; break;
                case NOTICES.EVENT_DRIVE_STOPPED: strOut += NSTR_EVENT_DRIVE_STOPPED; break;
                case NOTICES.EVENT_CONTROL_POINT_PASS: strOut += NSTR_EVENT_CONTROL_POINT_PASS; break;
                case NOTICES.EVENT_USER_LOGIN: strOut += NSTR_EVENT_USER_LOGIN; break;
                case NOTICES.EVENT_USER_LOGOUT: strOut += NSTR_EVENT_USER_LOGOUT; break;
                case NOTICES.EVENT_RESET_TO_END: strOut += NSTR_EVENT_RESET_TO_END; break;
                // Threshold one has both an activation and a deactivation text, while threshold
                // two has only activation; EVENT_POROG2 is the only POROG2 case.
                case NOTICES.EVENT_POROG1: strOut += NSTR_EVENT_POROG1; break;
                case NOTICES.EVENT_POROG1_DEACTIVATE: strOut += NSTR_EVENT_POROG1_DEACTIVATE; break;
                case NOTICES.EVENT_POROG2: strOut += NSTR_EVENT_POROG2; break;
                case NOTICES.EVENT_GA_OTKAZ: strOut += NSTR_EVENT_GA_OTKAZ; break;
                case NOTICES.EVENT_GA_STOP: strOut += NSTR_EVENT_GA_STOP; break;
                case NOTICES.STATE_TO_ON: strOut += NSTR_STATE_TO_ON; break;
                case NOTICES.STATE_TO_OFF: strOut += NSTR_STATE_TO_OFF; break;
                // NO_NOTICES has an explicit case, so the "nothing to report" value returns
                // NSTR_NO_NOTICES quietly instead of reaching the default branch and writing a log
                // entry.
                case NOTICES.NO_NOTICES: strOut += NSTR_NO_NOTICES; break;
                // Reached by any enum member not listed above and by any integer cast to NOTICES
                // that is not a defined member. Formatting an enum gives its member name, or its
                // number when the value is undefined, so a cast of 999 logs
                // "GetKodeNoticeStringByCode no text for 999". The caller still gets
                // NSTR_EVENT_DEFAULT, and each such call adds another log entry, so a new enum
                // member without a case shows up repeatedly in the user log.
                default: PelreVik.PelreVikMain.AddUserLogEntry(string.Format("GetKodeNoticeStringByCode no text for {0}", notice)); strOut += NSTR_EVENT_DEFAULT; break;
            }
            // Exactly one branch has run by this point, so this is the single exit for both mapped
            // and unmapped codes.
            return strOut;
        }
    }
}
