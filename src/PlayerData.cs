using UnityEngine;
/// <summary>
/// 存儲數據
/// </summary>
public class PlayerData
{
    private static PlayerData _instance = null;
    public static PlayerData Instance {
        get
        {
            return _instance == null ? new PlayerData() : _instance;
        }
        
    }

    /// <summary>
    /// 獲取所收集的皮肤數據
    /// </summary>
    public string GetLockSkinData()
    {

        string data = PlayerPrefs.GetString(PlayerPrefsStr.lockSkinData, string.Empty);
        return data;
    }
    /// <summary>
    /// 設置所收集的皮肤數據
    /// </summary>

    public void SetLockSkinData(string data)
    {
        PlayerPrefs.SetString(PlayerPrefsStr.lockSkinData, data);
    }
    /// <summary>
    /// 獲取玩家數據
    /// </summary>
    /// <returns></returns>
    public string GetPlayerData()
    {
        return PlayerPrefs.GetString(PlayerPrefsStr.playerData, string.Empty);
    }

    /// <summary>
    /// 设置玩家数据
    /// </summary>
    /// <param name="data"></param>
    public void SetPlayerData(string data)
    {
        PlayerPrefs.SetString(PlayerPrefsStr.playerData, data);
    }
}
/// <summary>
/// 存储字段字符串
/// </summary>
public static class PlayerPrefsStr
{
    /// <summary>
    /// 游戏名
    /// </summary>
    public static readonly string gameName = "GameName";
    /// <summary>
    /// 当前关卡等级
    /// </summary>
    public readonly static string currentGameLevel = "CurrentGameLevel";
    /// <summary>
    /// 玩家拥有金币数量
    /// </summary>
    public readonly static string playerGoldCount = "PlayerGoldCount";
    /// <summary>
    /// 玩家选择的皮肤ID
    /// </summary>
    public readonly static string playerSkinId = "PlayerSkinId";
    /// <summary>
    /// 角色使用减速道具的额时间，用离线收益做减速惩罚
    /// </summary>
    public static readonly string speedTime = "speedTime";
    /// <summary>
    /// 角色使用加速道具的额时间，用离线收益做减速惩罚
    /// </summary>
    public static readonly string speedUpTime = "speedUpTime";
    /// <summary>
    /// 离线奖励领取时间
    /// </summary>
    public static readonly string offLineAwardTime = "OffLineAwardTime";
    /// <summary>
    /// 背景音乐开关
    /// </summary>
    public static readonly string musicOnOff = "MusicOnOff";

    /// <summary>
    /// 所收集的皮肤数据
    /// </summary>
    public static readonly string lockSkinData = "LockSkinData";

    /// <summary>
    /// 存储玩家数据的字符串
    /// </summary>
    public static readonly string playerData = "PlayerData";
}
