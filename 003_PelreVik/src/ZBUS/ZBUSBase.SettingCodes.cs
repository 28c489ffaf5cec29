/*
 * Translates between enum codes and the text constants that stand for them: commands, device
 * settings, user access levels, remote-table modes and pump-station modes. All of these are static
 * methods on the shared partial class. Most settings come as a pair, one method turning a code
 * into text and the other turning text back into the code. Each pair must keep the same
 * code-to-text links, or a value stored as text will read back as a different code. Every method
 * is a plain switch with no shared state and a fixed fallback for anything it does not list, null
 * text included, and a last helper tells whether a device kind is one of the panel types.
 */
namespace ZBUS {
 public sealed partial class ZBUSBase {
  /// <summary>
  /// Возвращает код команды по её строковому имени
  /// </summary>
  public static COMMANDS GetCodeByCommandString(string command) {
   // Each case label is a string constant, so the compiler rejects two labels with the same value;
   // any new CSTR_ name must therefore hold text that no other command in this switch uses.
   // Matching is exact and case-sensitive, so text with a different letter case or stray spaces is
   // not recognized.
   switch (command) {
    case CSTR_CONFIG_GET_TYPE:
     return COMMANDS.CONFIG_GET_TYPE;
    case CSTR_CONFIG_GET_SERIAL_NUMBER:
     return COMMANDS.CONFIG_GET_SERIAL_NUMBER;
    case CSTR_CONFIG_GET_CONFIGURATION_PAGE:
     return COMMANDS.CONFIG_GET_CONFIGURATION_PAGE;
    case CSTR_CONFIG_SET_CONFIGURATION_PAGE:
     return COMMANDS.CONFIG_SET_CONFIGURATION_PAGE;
    case CSTR_CONFIG_GET_USER_PAGE:
     return COMMANDS.CONFIG_GET_USER_PAGE;
    case CSTR_CONFIG_SET_USER_PAGE:
     return COMMANDS.CONFIG_SET_USER_PAGE;
    case CSTR_CONFIG_SET_AUTOCONFIGURATION:
     return COMMANDS.CONFIG_SET_AUTOCONFIGURATION;
    case CSTR_CONFIG_SET_CONFIGURATION_MODE:
     return COMMANDS.CONFIG_SET_CONFIGURATION_MODE;
    case CSTR_CONFIG_SET_SLAVE:
     return COMMANDS.CONFIG_SET_SLAVE;
    case CSTR_CONFIG_CHANGE_RESERVE_MODE:
     return COMMANDS.CONFIG_CHANGE_RESERVE_MODE;
    case CSTR_ACTIV_ACTIVATE:
     return COMMANDS.ACTIV_ACTIVATE;
    case CSTR_ACTIV_DEACTIVATE:
     return COMMANDS.ACTIV_DEACTIVATE;
    case CSTR_MASK_MASK:
     return COMMANDS.MASK_MASK;
    case CSTR_MASK_UNMASK:
     return COMMANDS.MASK_UNMASK;
    case CSTR_RESET_FIRE:
     return COMMANDS.RESET_FIRE;
    case CSTR_RESET_FAULT:
     return COMMANDS.RESET_FAULT;
    case CSTR_RESET_FULL:
     return COMMANDS.RESET_FULL;
    case CSTR_RESET_ALARM:
     return COMMANDS.RESET_ALARM;
    case CSTR_RESET_SABOTAGE:
     return COMMANDS.RESET_SABOTAGE;
    case CSTR_RESET_PANEL_LOCK:
     return COMMANDS.RESET_PANEL_LOCK;
    case CSTR_CALIB_CALIBRATE:
     return COMMANDS.CALIB_CALIBRATE;
    case CSTR_CLOCK_SET_CURRENT:
     return COMMANDS.CLOCK_SET_CURRENT;
    case CSTR_CLOCK_GET_CURRENT:
     return COMMANDS.CLOCK_GET_CURRENT;
    case CSTR_STATE_READ_ADDRESS:
     return COMMANDS.STATE_READ_ADDRESS;
    case CSTR_STATE_READ_ZONE:
     return COMMANDS.STATE_READ_ZONE;
    case CSTR_STATE_READ_GROUP:
     return COMMANDS.STATE_READ_GROUP;
    case CSTR_STATE_INFORMATION:
     return COMMANDS.STATE_INFORMATION;
    case CSTR_STATE_GET_LOG_PAGE:
     return COMMANDS.STATE_GET_LOG_PAGE;
    case CSTR_STATE_GET_LOG_CURRENT_POS:
     return COMMANDS.STATE_GET_LOG_CURRENT_POS;
    case CSTR_AUTO_ON:
     return COMMANDS.AUTO_ON;
    case CSTR_AUTO_OFF:
     return COMMANDS.AUTO_OFF;
    case CSTR_AUTO_BLOCK:
     return COMMANDS.AUTO_BLOCK;
    case CSTR_AUTO_UNBLOCK:
     return COMMANDS.AUTO_UNBLOCK;
    case CSTR_SOUND_OFF:
     return COMMANDS.SOUND_OFF;
    case CSTR_ALARMGROUP_SET_PROTECTION:
     return COMMANDS.ALARMGROUP_SET_PROTECTION;
    case CSTR_ALARMGROUP_RESET_PROTECTION:
     return COMMANDS.ALARMGROUP_RESET_PROTECTION;
    case CSTR_USER_LOGIN:
     return COMMANDS.USER_LOGIN;
    case CSTR_USER_LOGOUT:
     return COMMANDS.USER_LOGOUT;
    // Null and every unlisted name end here as UNKNOWN instead of raising an exception, so a
    // caller only notices an unrecognized command by comparing the result with UNKNOWN.
    default:
     return COMMANDS.UNKNOWN;
   }
  }

  /// <summary>
  /// Reads text back into a ZEUS_PR_MAPT_TYPE and pairs with GetZeusMAPTPRStringByCode, which links
  /// the same three constants to the same three members.
  /// </summary>
  public static ZEUS_PR_MAPT_TYPE GetZeuCodeBysMAPTPRString(string txt) {
   // PR_ONE_T_ASK is both the first case and the fallback: null or text matching none of the three
   // constants leaves this initial value in place, and it is returned unchanged.
   ZEUS_PR_MAPT_TYPE result = ZEUS_PR_MAPT_TYPE.PR_ONE_T_ASK;
   switch (txt) {
    case CSTR_PR_ONE_T_ASK:
     result = ZEUS_PR_MAPT_TYPE.PR_ONE_T_ASK;
     break;
    case CSTR_PR_T_ASK:
     result = ZEUS_PR_MAPT_TYPE.PR_T_ASK;
     break;
    case CSTR_PR_T_ASK_SH8:
     result = ZEUS_PR_MAPT_TYPE.PR_T_ASK_SH8;
     break;
   }
   return result;
  }

  /// <summary>
  /// Inverse of the method above; together they round-trip each listed code, for example PR_T_ASK
  /// gives CSTR_PR_T_ASK, which reads back as PR_T_ASK.
  /// </summary>
  public static string GetZeusMAPTPRStringByCode(ZEUS_PR_MAPT_TYPE typ) {
   // An enum value outside the three cases, such as an integer cast to the type, skips every case
   // and keeps this text, which the reverse method turns into PR_ONE_T_ASK.
   string result = CSTR_PR_ONE_T_ASK;
   switch (typ) {
    case ZEUS_PR_MAPT_TYPE.PR_ONE_T_ASK:
     result = CSTR_PR_ONE_T_ASK;
     break;
    case ZEUS_PR_MAPT_TYPE.PR_T_ASK:
     result = CSTR_PR_T_ASK;
     break;
    case ZEUS_PR_MAPT_TYPE.PR_T_ASK_SH8:
     result = CSTR_PR_T_ASK_SH8;
     break;
   }
   return result;
  }

  /// <summary>
  /// Same shape as the MAPT pair, but the text side uses the K constants while the enum members
  /// keep their T names: CSTR_PR_K_ASK_M, for instance, yields PR_T_ASK_M.
  /// </summary>
  public static ZEUS_PR_AM_TYPE GetZeuCodeBysAMPRString(string txt) {
   // Null or unmatched text returns this starting value, which is also what CSTR_PR_ONE_K_ASK maps
   // to.
   ZEUS_PR_AM_TYPE result = ZEUS_PR_AM_TYPE.PR_ONE_T_ASK;
   switch (txt) {
    case CSTR_PR_ONE_K_ASK:
     result = ZEUS_PR_AM_TYPE.PR_ONE_T_ASK;
     break;
    case CSTR_PR_K_ASK:
     result = ZEUS_PR_AM_TYPE.PR_T_ASK;
     break;
    case CSTR_PR_K_ASK_M:
     result = ZEUS_PR_AM_TYPE.PR_T_ASK_M;
     break;
   }
   return result;
  }

  /// <summary>
  /// Must keep exactly the pairings of the method above; if only one side is edited, a stored
  /// PR_T_ASK would be written with one constant and read back through another.
  /// </summary>
  public static string GetZeusAMPRStringByCode(ZEUS_PR_AM_TYPE typ) {
   // Unlisted enum values return the text for PR_ONE_T_ASK, matching the reverse method's
   // fallback.
   string result = CSTR_PR_ONE_K_ASK;
   switch (typ) {
    case ZEUS_PR_AM_TYPE.PR_ONE_T_ASK:
     result = CSTR_PR_ONE_K_ASK;
     break;
    case ZEUS_PR_AM_TYPE.PR_T_ASK:
     result = CSTR_PR_K_ASK;
     break;
    case ZEUS_PR_AM_TYPE.PR_T_ASK_M:
     result = CSTR_PR_K_ASK_M;
     break;
   }
   return result;
  }

  /// <summary>
  /// Only two settings exist here; null or any other text gives PR_ONE_D_CONT through the initial
  /// value below.
  /// </summary>
  public static ZEUS_PR_KLO_TYPE GetZeusCodeBysKloPRString(string txt) {
   ZEUS_PR_KLO_TYPE result = ZEUS_PR_KLO_TYPE.PR_ONE_D_CONT;
   switch (txt) {
    case CSTR_PR_ONE_D_CONT:
     result = ZEUS_PR_KLO_TYPE.PR_ONE_D_CONT;
     break;
    case CSTR_PR_D_CONT:
     result = ZEUS_PR_KLO_TYPE.PR_D_CONT;
     break;
   }
   return result;
  }

  /// <summary>
  /// Inverse of the method above, with the same PR_ONE_D_CONT fallback on this side, so an unlisted
  /// value comes back as PR_ONE_D_CONT after a round trip.
  /// </summary>
  public static string GetZeusKloPRStringByCode(ZEUS_PR_KLO_TYPE typ) {
   string result = CSTR_PR_ONE_D_CONT;
   switch (typ) {
    case ZEUS_PR_KLO_TYPE.PR_ONE_D_CONT:
     result = CSTR_PR_ONE_D_CONT;
     break;
    case ZEUS_PR_KLO_TYPE.PR_D_CONT:
     result = CSTR_PR_D_CONT;
     break;
   }
   return result;
  }

  /// <summary>
  /// Unlike the PR pairs, this pair returns straight from each case, and its two directions fall
  /// back to different things.
  /// </summary>
  public static string GetZeusCBStringByTypeCode(ZEUS_CB_TYPE type) {
   switch (type) {
    case ZEUS_CB_TYPE.CB_100:
     return ZCBMODE_100;
    case ZEUS_CB_TYPE.CB_101:
     return ZCBMODE_101;
    case ZEUS_CB_TYPE.CB_110:
     return ZCBMODE_110;
    case ZEUS_CB_TYPE.CB_111:
     return ZCBMODE_111;
    case ZEUS_CB_TYPE.CB_200:
     return ZCBMODE_200;
    case ZEUS_CB_TYPE.CB_201:
     return ZCBMODE_201;
    case ZEUS_CB_TYPE.CB_220:
     return ZCBMODE_220;
    case ZEUS_CB_TYPE.CB_221:
     return ZCBMODE_221;
    case ZEUS_CB_TYPE.CB_300:
     return ZCBMODE_300;
    case ZEUS_CB_TYPE.CB_301:
     return ZCBMODE_301;
    case ZEUS_CB_TYPE.CB_330:
     return ZCBMODE_330;
    case ZEUS_CB_TYPE.CB_331:
     return ZCBMODE_331;
    // An unlisted code gets a hard-coded literal instead of a ZCBMODE_ constant; the reverse
    // method sends that text to its default, so it comes back as CB_100 unless it equals one of
    // the ZCBMODE_ constants.
    default:
     return "Неизвестен";
   }
  }

  /// <summary>
  /// Must list the same twelve links as GetZeusCBStringByTypeCode so that each CB_ code survives
  /// being stored as text.
  /// </summary>
  public static ZEUS_CB_TYPE GetZeusCBTypeCodeByString(string type) {
   switch (type) {
    case ZCBMODE_100:
     return ZEUS_CB_TYPE.CB_100;
    case ZCBMODE_101:
     return ZEUS_CB_TYPE.CB_101;
    case ZCBMODE_110:
     return ZEUS_CB_TYPE.CB_110;
    case ZCBMODE_111:
     return ZEUS_CB_TYPE.CB_111;
    case ZCBMODE_200:
     return ZEUS_CB_TYPE.CB_200;
    case ZCBMODE_201:
     return ZEUS_CB_TYPE.CB_201;
    case ZCBMODE_220:
     return ZEUS_CB_TYPE.CB_220;
    case ZCBMODE_221:
     return ZEUS_CB_TYPE.CB_221;
    case ZCBMODE_300:
     return ZEUS_CB_TYPE.CB_300;
    case ZCBMODE_301:
     return ZEUS_CB_TYPE.CB_301;
    case ZCBMODE_330:
     return ZEUS_CB_TYPE.CB_330;
    case ZCBMODE_331:
     return ZEUS_CB_TYPE.CB_331;
    // Null or unmatched text gives CB_100, the same value the first case returns, so the result
    // alone cannot tell a bad string from a genuine CB_100.
    default:
     return ZEUS_CB_TYPE.CB_100;
   }
  }

  /// <summary>
  /// Each PHE member maps to a PHMODE_PHPT constant, and the _C variants have constants of their
  /// own; PHE0_E is the only _E entry.
  /// </summary>
  public static string GetPHCBStringByTypeCode(PH_CB_TYPE type) {
   switch (type) {
    case PH_CB_TYPE.PH0:
     return PHMODE_PH0;
    case PH_CB_TYPE.PH1:
     return PHMODE_PH1;
    case PH_CB_TYPE.PH2:
     return PHMODE_PH2;
    case PH_CB_TYPE.PH3:
     return PHMODE_PH3;
    case PH_CB_TYPE.PH4:
     return PHMODE_PH4;
    case PH_CB_TYPE.PHE0:
     return PHMODE_PHPT0;
    case PH_CB_TYPE.PHE1:
     return PHMODE_PHPT1;
    case PH_CB_TYPE.PHE2:
     return PHMODE_PHPT2;
    case PH_CB_TYPE.PHE3:
     return PHMODE_PHPT3;
    case PH_CB_TYPE.PHE4:
     return PHMODE_PHPT4;
    case PH_CB_TYPE.PH0_C:
     return PHMODE_PH0_C;
    case PH_CB_TYPE.PH1_C:
     return PHMODE_PH1_C;
    case PH_CB_TYPE.PH2_C:
     return PHMODE_PH2_C;
    case PH_CB_TYPE.PH3_C:
     return PHMODE_PH3_C;
    case PH_CB_TYPE.PH4_C:
     return PHMODE_PH4_C;
    case PH_CB_TYPE.PHE0_C:
     return PHMODE_PHPT0_C;
    case PH_CB_TYPE.PHE1_C:
     return PHMODE_PHPT1_C;
    case PH_CB_TYPE.PHE2_C:
     return PHMODE_PHPT2_C;
    case PH_CB_TYPE.PHE3_C:
     return PHMODE_PHPT3_C;
    case PH_CB_TYPE.PHE4_C:
     return PHMODE_PHPT4_C;
    case PH_CB_TYPE.PHE0_E:
     return PHMODE_PHPT0_E;
    // Unlisted codes return the PH0 text rather than a separate marker, and the reverse method
    // reads that text as PH0.
    default:
     return PHMODE_PH0;
   }
  }

  /// <summary>
  /// Mirrors the method above case for case; a case added on one side without the other would break
  /// the round trip for that mode.
  /// </summary>
  public static PH_CB_TYPE GetPHCBTypeCodeByString(string type) {
   switch (type) {
    case PHMODE_PH0:
     return PH_CB_TYPE.PH0;
    case PHMODE_PH1:
     return PH_CB_TYPE.PH1;
    case PHMODE_PH2:
     return PH_CB_TYPE.PH2;
    case PHMODE_PH3:
     return PH_CB_TYPE.PH3;
    case PHMODE_PH4:
     return PH_CB_TYPE.PH4;
    case PHMODE_PHPT0:
     return PH_CB_TYPE.PHE0;
    case PHMODE_PHPT1:
     return PH_CB_TYPE.PHE1;
    case PHMODE_PHPT2:
     return PH_CB_TYPE.PHE2;
    case PHMODE_PHPT3:
     return PH_CB_TYPE.PHE3;
    case PHMODE_PHPT4:
     return PH_CB_TYPE.PHE4;
    case PHMODE_PH0_C:
     return PH_CB_TYPE.PH0_C;
    case PHMODE_PH1_C:
     return PH_CB_TYPE.PH1_C;
    case PHMODE_PH2_C:
     return PH_CB_TYPE.PH2_C;
    case PHMODE_PH3_C:
     return PH_CB_TYPE.PH3_C;
    case PHMODE_PH4_C:
     return PH_CB_TYPE.PH4_C;
    case PHMODE_PHPT0_C:
     return PH_CB_TYPE.PHE0_C;
    case PHMODE_PHPT1_C:
     return PH_CB_TYPE.PHE1_C;
    case PHMODE_PHPT2_C:
     return PH_CB_TYPE.PHE2_C;
    case PHMODE_PHPT3_C:
     return PH_CB_TYPE.PHE3_C;
    case PHMODE_PHPT4_C:
     return PH_CB_TYPE.PHE4_C;
    case PHMODE_PHPT0_E:
     return PH_CB_TYPE.PHE0_E;
    // Null or unmatched text gives PH0, the same value the forward method's fallback leads to.
    default:
     return PH_CB_TYPE.PH0;
   }
  }

  /// <summary>
  /// Same structure as the CB pair: eight listed codes, a literal for anything else, and a
  /// different fallback in the reverse direction.
  /// </summary>
  public static string GetZeusKLOStringByTypeCode(ZEUS_KLO_TYPE type) {
   switch (type) {
    case ZEUS_KLO_TYPE.KLO_101:
     return ZKLOMODE_101;
    case ZEUS_KLO_TYPE.KLO_111:
     return ZKLOMODE_111;
    case ZEUS_KLO_TYPE.KLO_202:
     return ZKLOMODE_202;
    case ZEUS_KLO_TYPE.KLO_222:
     return ZKLOMODE_222;
    case ZEUS_KLO_TYPE.KLO_302:
     return ZKLOMODE_302;
    case ZEUS_KLO_TYPE.KLO_303:
     return ZKLOMODE_303;
    case ZEUS_KLO_TYPE.KLO_332:
     return ZKLOMODE_332;
    case ZEUS_KLO_TYPE.KLO_333:
     return ZKLOMODE_333;
    // This literal is not one of the ZKLOMODE_ constants by name; read back, it reaches the
    // reverse default and becomes KLO_101 unless it equals one of them.
    default:
     return "Неизвестен";
   }
  }

  public static ZEUS_KLO_TYPE GetZeusKLOTypeCodeByString(string type) {
   switch (type) {
    case ZKLOMODE_101:
     return ZEUS_KLO_TYPE.KLO_101;
    case ZKLOMODE_111:
     return ZEUS_KLO_TYPE.KLO_111;
    case ZKLOMODE_202:
     return ZEUS_KLO_TYPE.KLO_202;
    case ZKLOMODE_222:
     return ZEUS_KLO_TYPE.KLO_222;
    case ZKLOMODE_302:
     return ZEUS_KLO_TYPE.KLO_302;
    case ZKLOMODE_303:
     return ZEUS_KLO_TYPE.KLO_303;
    case ZKLOMODE_332:
     return ZEUS_KLO_TYPE.KLO_332;
    case ZKLOMODE_333:
     return ZEUS_KLO_TYPE.KLO_333;
    // Null or unmatched text gives KLO_101, the same as the first case.
    default:
     return ZEUS_KLO_TYPE.KLO_101;
   }
  }

  /// <summary>
  /// ZEUSLOOP_CONTROL is given a literal instead of a ZLOOPTYPE_ constant, and
  /// GetZeusLoopTypeCodeByString matches that same literal, so both places must change together.
  /// </summary>
  public static string GetZeusLoopTypeStringByCode(ZEUS_LOOP_TYPE type) {
   switch (type) {
    case ZEUS_LOOP_TYPE.ZEUSLOOP_GUARD:
     return ZLOOPTYPE_GUARD;
    case ZEUS_LOOP_TYPE.ZEUSLOOP_ENTEREXIT:
     return ZLOOPTYPE_ENTEREXIT;
    case ZEUS_LOOP_TYPE.ZEUSLOOP_PASS:
     return ZLOOPTYPE_PASS;
    case ZEUS_LOOP_TYPE.ZEUSLOOP_ALARM:
     return ZLOOPTYPE_ALARM;
    case ZEUS_LOOP_TYPE.ZEUSLOOP_QUIET_ALARM:
     return ZLOOPTYPE_QUIET_ALARM;
    case ZEUS_LOOP_TYPE.ZEUSLOOP_CONTROL:
     return "Контроля";
    case ZEUS_LOOP_TYPE.ZEUSLOOP_INFORMATION:
     return ZLOOPTYPE_INFORMATION;
    // Every code not listed ends here, ZEUSLOOP_NOT_USED included; the reverse method has no case
    // for this text, so it returns through its default as ZEUSLOOP_NOT_USED unless a ZLOOPTYPE_
    // constant holds the same text.
    default:
     return "Не используется";
   }
  }

  public static ZEUS_LOOP_TYPE GetZeusLoopTypeCodeByString(string type) {
   switch (type) {
    case ZLOOPTYPE_GUARD:
     return ZEUS_LOOP_TYPE.ZEUSLOOP_GUARD;
    case ZLOOPTYPE_ENTEREXIT:
     return ZEUS_LOOP_TYPE.ZEUSLOOP_ENTEREXIT;
    case ZLOOPTYPE_PASS:
     return ZEUS_LOOP_TYPE.ZEUSLOOP_PASS;
    case ZLOOPTYPE_ALARM:
     return ZEUS_LOOP_TYPE.ZEUSLOOP_ALARM;
    case ZLOOPTYPE_QUIET_ALARM:
     return ZEUS_LOOP_TYPE.ZEUSLOOP_QUIET_ALARM;
    // Must stay identical to the literal returned for ZEUSLOOP_CONTROL in the method above, or
    // control loops would read back as not used.
    case "Контроля":
     return ZEUS_LOOP_TYPE.ZEUSLOOP_CONTROL;
    case ZLOOPTYPE_INFORMATION:
     return ZEUS_LOOP_TYPE.ZEUSLOOP_INFORMATION;
    default:
     // Null or unmatched text is treated as an unused loop rather than an error.
     return ZEUS_LOOP_TYPE.ZEUSLOOP_NOT_USED;
   }
  }

  /// <summary>
  /// Uses the same literal as the loop map for the control case; the two maps are separate, so
  /// editing the literal in one leaves the other unchanged.
  /// </summary>
  public static string GetZeusZoneTypeStringByCode(ZEUS_ZONE_TYPE type) {
   switch (type) {
    case ZEUS_ZONE_TYPE.ZEUSZONE_ALARM:
     return ZZONETYPE_ALARM;
    case ZEUS_ZONE_TYPE.ZEUSZONE_CONTROL:
     return "Контроля";
    case ZEUS_ZONE_TYPE.ZEUSZONE_GUARD:
     return ZZONETYPE_GUARD;
    case ZEUS_ZONE_TYPE.ZEUSZONE_INFORMATIONAL:
     return ZZONETYPE_INFORMATIONAL;
    // Unlisted codes give ZZONETYPE_UNKNOWN; the reverse method has no case for that constant and
    // handles it after its switch.
    default:
     return ZZONETYPE_UNKNOWN;
   }
  }

  public static ZEUS_ZONE_TYPE GetZeusZoneTypeCodeByString(string type) {
   switch (type) {
    case ZZONETYPE_ALARM:
     return ZEUS_ZONE_TYPE.ZEUSZONE_ALARM;
    // Must match the literal returned for ZEUSZONE_CONTROL above, or control zones would read back
    // as unknown.
    case "Контроля":
     return ZEUS_ZONE_TYPE.ZEUSZONE_CONTROL;
    case ZZONETYPE_GUARD:
     return ZEUS_ZONE_TYPE.ZEUSZONE_GUARD;
    case ZZONETYPE_INFORMATIONAL:
     return ZEUS_ZONE_TYPE.ZEUSZONE_INFORMATIONAL;
   }
   // Reached when no case matches, null included, so unknown text becomes ZEUSZONE_UNKNOWN instead
   // of throwing.
   return ZEUS_ZONE_TYPE.ZEUSZONE_UNKNOWN;
  }

  /// <summary>
  /// Five access levels are named; any other value, such as an integer cast to the enum, gets a
  /// literal label instead of a ZEUSUSER_ constant.
  /// </summary>
  public static string GetZeusUserStringByCode(ZEUS_USER_ACCESS access) {
   switch (access) {
    case ZEUS_USER_ACCESS.ZEUS_USER_ADMINISTRATOR:
     return ZEUSUSER_ADMINISTRATOR;
    case ZEUS_USER_ACCESS.ZEUS_USER_OPERATOR:
     return ZEUSUSER_OPERATOR;
    case ZEUS_USER_ACCESS.ZEUS_USER_SYSTEM_OPERATOR:
     return ZEUSUSER_SYSTEM_OPERATOR;
    case ZEUS_USER_ACCESS.ZEUS_USER_USER:
     return ZEUSUSER_USER;
    case ZEUS_USER_ACCESS.ZEUS_USER_PROTECTION:
     return ZEUSUSER_PROTECTION;
    default:
     return "Уровень не определен";
   }
  }

  /// <summary>
  /// Lists only four levels; the fifth, protection, comes from the statement after the switch.
  /// </summary>
  public static ZEUS_USER_ACCESS GetZeusUserCodeByString(string access) {
   switch (access) {
    case ZEUSUSER_ADMINISTRATOR:
     return ZEUS_USER_ACCESS.ZEUS_USER_ADMINISTRATOR;
    case ZEUSUSER_OPERATOR:
     return ZEUS_USER_ACCESS.ZEUS_USER_OPERATOR;
    case ZEUSUSER_SYSTEM_OPERATOR:
     return ZEUS_USER_ACCESS.ZEUS_USER_SYSTEM_OPERATOR;
    case ZEUSUSER_USER:
     return ZEUS_USER_ACCESS.ZEUS_USER_USER;
   }
   // Null and any text matching none of the four cases fall through to the protection level, so
   // the forward method's protection text reads back correctly, but so does a misspelled level
   // name.
   return ZEUS_USER_ACCESS.ZEUS_USER_PROTECTION;
  }

  /// <summary>
  /// FIRE_EXT uses a literal instead of an RTMODE_ constant, and GetRTModeCodeByString matches the
  /// same literal, so the two must stay in step.
  /// </summary>
  public static string GetRTModeStringByCode(REMOTE_TABLE_MODES rtmode) {
   switch (rtmode) {
    case REMOTE_TABLE_MODES.FIRE_ALARM:
     return RTMODE_FIRE_ALARM;
    case REMOTE_TABLE_MODES.FIRE_EXT:
     return "ПТ";
    case REMOTE_TABLE_MODES.PUMP_STATION:
     return RTMODE_PUMP_STATION;
    case REMOTE_TABLE_MODES.ZEUS:
     return RTMODE_ZEUS;
    case REMOTE_TABLE_MODES.FIRE_TC:
     return RTMODE_FIRE_TC;
    // Unlisted modes give RTMODE_UNKNOWN, which the reverse method does not list and so turns into
    // REMOTE_TABLE_MODES.UNKNOWN after its switch.
    default:
     return RTMODE_UNKNOWN;
   }
  }

  public static REMOTE_TABLE_MODES GetRTModeCodeByString(string rtmode) {
   switch (rtmode) {
    case RTMODE_FIRE_ALARM:
     return REMOTE_TABLE_MODES.FIRE_ALARM;
    case "ПТ":
     return REMOTE_TABLE_MODES.FIRE_EXT;
    case RTMODE_PUMP_STATION:
     return REMOTE_TABLE_MODES.PUMP_STATION;
    case RTMODE_ZEUS:
     return REMOTE_TABLE_MODES.ZEUS;
    case RTMODE_FIRE_TC:
     return REMOTE_TABLE_MODES.FIRE_TC;
   }
   // Reached for null or any unmatched text, so a bad mode string yields UNKNOWN rather than an
   // exception.
   return REMOTE_TABLE_MODES.UNKNOWN;
  }

  /// <summary>
  /// Both this method and GetPSModeCode list the same 20 modes; a mode added to the enum needs a
  /// case in each, or it is stored as the unknown text.
  /// </summary>
  public static string GetPSModeString(PUMP_STATION_MODE mode) {
   switch (mode) {
    case PUMP_STATION_MODE.PSMODE_2MFP_RPN_3VALVES:
     return PSMODESTR_2MFP_RPN_3VALVES;
    case PUMP_STATION_MODE.PSMODE_3MFP_RFP_JOCKEY_DRENAGE:
     return PSMODESTR_3MFP_RFP_JOCKEY_DRENAGE;
    case PUMP_STATION_MODE.PSMODE_4MFP_RFP_DRENAGE:
     return PSMODESTR_4MFP_RFP_DRENAGE;
    case PUMP_STATION_MODE.PSMODE_4MFP_RFP_JOCKEY:
     return PSMODESTR_4MFP_RFP_JOCKEY;
    case PUMP_STATION_MODE.PSMODE_5MFP_RFP:
     return PSMODESTR_5MFP_RFP;
    case PUMP_STATION_MODE.PSMODE_ACCUMULATOR_TANK:
     return PSMODESTR_ACCUMULATOR_TANK;
    case PUMP_STATION_MODE.PSMODE_2OPN_RPN_JOCKEY:
     return PSMODESTR_2OPN_RPN_JOCKEY;
    case PUMP_STATION_MODE.PSMODE_OPN_RPN_2JOCKEY:
     return PSMODESTR_OPN_RPN_2JOCKEY;
    case PUMP_STATION_MODE.PSMODE_AIR_DIRECTION:
     return PSMODESTR_AIR_DIRECTION;
    case PUMP_STATION_MODE.PSMODE_BASE:
     return PSMODESTR_BASE;
    case PUMP_STATION_MODE.PSMODE_BUTCHER_PUMP_1:
     return PSMODESTR_BUTCHER_PUMP_1;
    case PUMP_STATION_MODE.PSMODE_BUTCHER_PUMP_2:
     return PSMODESTR_BUTCHER_PUMP_2;
    case PUMP_STATION_MODE.PSMODE_CIRCULATION_PUMP_1:
     return PSMODESTR_CIRCULATION_PUMP_1;
    case PUMP_STATION_MODE.PSMODE_CIRCULATION_PUMP_2:
     return PSMODESTR_CIRCULATION_PUMP_2;
    case PUMP_STATION_MODE.PSMODE_CIRCULATION_PUMP_3:
     return PSMODESTR_CIRCULATION_PUMP_3;
    case PUMP_STATION_MODE.PSMODE_DRENAGE_TANK_VALVE:
     return PSMODESTR_DRENAGE_TANK_VALVE;
    case PUMP_STATION_MODE.PSMODE_VALVE_ON_INPUT:
     return PSMODESTR_VALVE_ON_INPUT;
    case PUMP_STATION_MODE.PSMODE_HALF_BASE:
     return PSMODESTR_HALF_BASE;
    case PUMP_STATION_MODE.PSMODE_HALF_VALVE_ON_INPUT:
     return PSMODESTR_HALF_VALVE_ON_INPUT;
    case PUMP_STATION_MODE.PSMODE_JOCKEY:
     return PSMODESTR_JOCKEY;
    // PSMODE_UNKNOWN and any value cast from an unlisted integer end here.
    default:
     return PSMODESTR_UNKNOWN;
   }
  }

  /// <summary>
  /// Matches the constants of GetPSModeString one for one, so each listed mode round-trips through
  /// its text.
  /// </summary>
  public static PUMP_STATION_MODE GetPSModeCode(string mode) {
   switch (mode) {
    case PSMODESTR_2MFP_RPN_3VALVES:
     return PUMP_STATION_MODE.PSMODE_2MFP_RPN_3VALVES;
    case PSMODESTR_3MFP_RFP_JOCKEY_DRENAGE:
     return PUMP_STATION_MODE.PSMODE_3MFP_RFP_JOCKEY_DRENAGE;
    case PSMODESTR_4MFP_RFP_DRENAGE:
     return PUMP_STATION_MODE.PSMODE_4MFP_RFP_DRENAGE;
    case PSMODESTR_4MFP_RFP_JOCKEY:
     return PUMP_STATION_MODE.PSMODE_4MFP_RFP_JOCKEY;
    case PSMODESTR_5MFP_RFP:
     return PUMP_STATION_MODE.PSMODE_5MFP_RFP;
    case PSMODESTR_ACCUMULATOR_TANK:
     return PUMP_STATION_MODE.PSMODE_ACCUMULATOR_TANK;
    case PSMODESTR_2OPN_RPN_JOCKEY:
     return PUMP_STATION_MODE.PSMODE_2OPN_RPN_JOCKEY;
    case PSMODESTR_OPN_RPN_2JOCKEY:
     return PUMP_STATION_MODE.PSMODE_OPN_RPN_2JOCKEY;
    case PSMODESTR_AIR_DIRECTION:
     return PUMP_STATION_MODE.PSMODE_AIR_DIRECTION;
    case PSMODESTR_BASE:
     return PUMP_STATION_MODE.PSMODE_BASE;
    case PSMODESTR_BUTCHER_PUMP_1:
     return PUMP_STATION_MODE.PSMODE_BUTCHER_PUMP_1;
    case PSMODESTR_BUTCHER_PUMP_2:
     return PUMP_STATION_MODE.PSMODE_BUTCHER_PUMP_2;
    case PSMODESTR_CIRCULATION_PUMP_1:
     return PUMP_STATION_MODE.PSMODE_CIRCULATION_PUMP_1;
    case PSMODESTR_CIRCULATION_PUMP_2:
     return PUMP_STATION_MODE.PSMODE_CIRCULATION_PUMP_2;
    case PSMODESTR_CIRCULATION_PUMP_3:
     return PUMP_STATION_MODE.PSMODE_CIRCULATION_PUMP_3;
    case PSMODESTR_DRENAGE_TANK_VALVE:
     return PUMP_STATION_MODE.PSMODE_DRENAGE_TANK_VALVE;
    case PSMODESTR_VALVE_ON_INPUT:
     return PUMP_STATION_MODE.PSMODE_VALVE_ON_INPUT;
    case PSMODESTR_HALF_BASE:
     return PUMP_STATION_MODE.PSMODE_HALF_BASE;
    case PSMODESTR_HALF_VALVE_ON_INPUT:
     return PUMP_STATION_MODE.PSMODE_HALF_VALVE_ON_INPUT;
    case PSMODESTR_JOCKEY:
     return PUMP_STATION_MODE.PSMODE_JOCKEY;
    // Null, PSMODESTR_UNKNOWN text and anything else unmatched become PSMODE_UNKNOWN.
    default:
     return PUMP_STATION_MODE.PSMODE_UNKNOWN;
   }
  }

  /// <summary>
  /// Признак прибора верхнего уровня (приёмно-контрольной панели)
  /// </summary>
  public static bool IsHighLevelDevice(DEVICES devtype) {
   // Four device kinds count as panels; every other DEVICES value, including integers cast to the
   // enum, returns false, so a new panel kind only counts once it is added to these cases.
   switch (devtype) {
    case DEVICES.PH_PANEL:
    case DEVICES.PHE_PANEL:
    case DEVICES.ZEUS_PANEL:
    case DEVICES.PDP8_PANEL:
     return true;
    default:
     return false;
   }
  }
 }
}
