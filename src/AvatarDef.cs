/*
 * Declares three enumerations nested in AvatarDef that hold only constants, and each one ends with
 * NUM, whose implicit value equals the count of members before it because values start at zero and
 * rise by one.
 */
using UnityEngine;


public class AvatarDef
{
    public enum AvatarPart
    {
        AVT_P_000,
        AVT_P_001,
        AVT_P_002,
        AVT_P_003,

        /// <summary>
        /// NUM is 4 here, one past AVT_P_003.
        /// </summary>
        NUM,
    }

    // 효과
    public enum Affect
    {
        AvatarAffect_000,
        AvatarAffect_001,
        AvatarAffect_002,
        AvatarAffect_003,
        AvatarAffect_004,
        AvatarAffect_005,
        AvatarAffect_006,
        AvatarAffect_007,
        AvatarAffect_008,
        AvatarAffect_009,
        AvatarAffect_010,
        AvatarAffect_011,
        AvatarAffect_012,
        AvatarAffect_013,
        AvatarAffect_014,
        AvatarAffect_015,
        AvatarAffect_016,
        AvatarAffect_017,
        AvatarAffect_018,
        AvatarAffect_019,
        /// <summary>
        /// NUM is 20, one past AvatarAffect_019.
        /// </summary>
        NUM,
    }

    public enum AvatarModelType
    {
        MAIN,
        ACCR,
        ACCL,
        /// <summary>
        /// NUM is 3 here.
        /// </summary>
        NUM
    }
}
