/*
 * Holds five achievement ID strings as constants, so callers refer to them by name and the
 * compiler copies the values into each use.
 */
using UnityEngine;

public static class GooglePlay {
    public const string achievement_5 = "ACHIEVEMENT_ID_5";
    public const string achievement_1 = "ACHIEVEMENT_ID_1";
    public const string achievement_2 = "ACHIEVEMENT_ID_2";
    public const string achievement_3 = "ACHIEVEMENT_ID_3";
    public const string achievement_4 = "ACHIEVEMENT_ID_4";
}
