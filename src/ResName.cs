/*
 * Names of sound clips, each handed to ResourceManager.GetSoundClip, which loads it from the sound
 * folder, so tapMusic resolves to "sound/tap". The fields are static but not readonly, so code can
 * reassign them at runtime.
 */
using UnityEngine;

/*
 * 存储音频文件资源名称
 */
public static class ResName
{
    public static string celebrateMusic = "celebrate";
    public static string levelUpBtnMusic = "levelup";
    public static string getNewCarMusic = "newcar";
    public static string countDownMusic = "countDown";
    public static string skinLockMusic = "SkinLock";
    public static string lockCarMusic = "LockCar";
    public static string tapMusic = "tap";
    public static string offMusic = "off";
    public static string driftMusic = "drift";
    public static string goOnMusic = "goOn";
    public static string goldMusic = "gold";
    public static string speedUpMusic = "speedup";
    /// <summary>
    /// These three file names differ from their field names; they must match the clip files, not
    /// the field wording.
    /// </summary>
    public static string goOnRightMusic = "en_on01";
    public static string goOnLeftMusic = "en_on02";
    public static string goOnAIMusic = "en_on03";
    public static string endOnMusic = "end_on";
    public static string ballDieMusic = "ball_f";
}
