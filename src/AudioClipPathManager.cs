/*
 * Holds resource paths for the game's sound clips, written in the relative form that
 * Resources.Load takes, as AudioController.GetClip uses. The effect paths are complete as they
 * stand. The language and chat entries carry positional {0}, {1} and {2} placeholders that must be
 * filled with string.Format before a clip can be loaded.
 */
using UnityEngine;

public class AudioClipPathManager {

    //common
    public static string PNormalClick = "Sound/RedThree/effect/click";
    public static string PCardClick = "Sound/RedThree/effect/card_click";
    public static string POutCard = "Sound/RedThree/effect/card_out";
    public static string PReady = "Sound/RedThree/effect/ready";
    public static string PBomb = "Sound/RedThree/effect/bomb";
    public static string PTimeup = "Sound/RedThree/effect/timeup";
    public static string PSendCard = "Sound/RedThree/effect/send_poker";
    public static string PGameStart = "Sound/RedThree/effect/start";
    public static string PUserEnter = "Sound/RedThree/effect/user_enter";
    public static string PUserLeave = "Sound/RedThree/effect/user_leave";
    public static string PFail = "Sound/RedThree/effect/fail";
    public static string PWin = "Sound/RedThree/effect/win";
    public static string PGold  = "Sound/RedThree/effect/gold";

    //language
    public static string PCard = "Sound/RedThree/{0}/{1}";
    /// <summary>
    /// Three arguments: {0} is the folder, and {1} and {2} are joined around "_not_".
    /// </summary>
    public static string PPassCard = "Sound/RedThree/{0}/{1}_not_{2}";
    public static string PReraise = "Sound/RedThree/{0}/reraise";
    public static string PNoCard = "Sound/RedThree/{0}/wopaole";
    public static string PBiggerCard = "Sound/RedThree/{0}/{1}_bigger_{2}";


    //chat
    public static string PChatyy = "Sound/Common/Chat/{0}/{1}_{2}";

}
