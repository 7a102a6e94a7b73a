/*
 * Serializable player save record: name, level, skin, gold and upgrade counts, music, shake and
 * guide values, ad view counters, and turntable and sign-in progress. timeStamp is kept as a
 * string, while the turntable and sign-in stamps are longs.
 */
using UnityEngine;
[System.Serializable]
public class PlayerSaveData  {
    public string name;
    public int gameLv;
    public int skin;
    public int goldCount;
    public int speedCount;
    public int speedUpCount;
    public int offLineCount;
    public string timeStamp;
    public int music;
    public int shake;
    public int guide;
    public int currentSpeedUpTimes;
    public int newPlayerInteractionAdTimes;
    public int everyDayInteractionAdTimes;
    public int lookVideoAdTimes;
    /// <summary>
    /// 转盘转动次数
    /// </summary>
    public int turntableCount;
    /// <summary>
    /// 时间戳
    /// </summary>
    public long turntableTimeStamp;
    public int signDay;
    /// <summary>
    /// 签到时间戳
    /// </summary>
    public long signTimeStamp;

}
