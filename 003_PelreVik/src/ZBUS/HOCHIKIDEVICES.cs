/*
 * Numbered codes for device type, work mode, temperature class and address line.
 */
namespace ZBUS
{
    public enum PH_CB_TYPE
    {
        PH0 = 0,
        PH1,
        PH2,
        PH3,
        PH4,
        PHE0,
        PHE1,
        PHE2,
        PHE3,
        PHE4,
        PH0_C,
        PH1_C,
        PH2_C,
        PH3_C,
        PH4_C,
        PHE0_C,
        PHE1_C,
        PHE2_C,
        PHE3_C,
        PHE4_C,
        /// <summary>
        /// Members count up from PH0 = 0, so PHE0 is 5, PH0_C is 10 and PHE0_E is 20.
        /// </summary>
        PHE0_E
    }

    public enum PH_WORK_MODE
    {
        PH_MODE_RESERVE = 0,
        PH_MODE_BASIC = 1
    }

    public enum HOCHIKIDEVICES
    {
        CHQ_SIO = 125,
        CHQ_B = 120,
        CHQ_R = 124,
        ACB_E_ATG_E = 152,
        ALG_E = 136,
        AIE_E = 168,
        ACA_E = 216,
        CHQ_BS_WS = 94,
        CHQ_AB = 65,
        CHQ_MZ = 21,
        CHQ_S = 57,
        CHQ_Z_IS = 25,
        /// <summary>
        /// It is written as 00 but equals 0, so it is this enum's default value.
        /// </summary>
        CHQ_CP_HCP_E = 00,

        UNKNOWN = 255
    }
    public enum KCHU_TEMPERATUTE_CLASS
    {
        AOR = 4,
        A1R = 0,
        A2R = 1,
        BR = 6,
        NOT = 255
    }

    public enum KCHU_ADDRESS_LINE
    {
        AL1 = 1,
        AL2 = 2,
        /// <summary>
        /// The value 3 equals AL1 | AL2, and no member is zero.
        /// </summary>
        BOTH = 3,
        RING = 4
    }
}
