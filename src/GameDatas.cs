using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 遊戲數據存儲中心
/// 集中管理遊戲所有數據狀態
/// </summary>
public static class GameDatas
{
    /// <summary> 遊戲內置數據 /// <summary>
    #region 遊戲內置數據
    /// <summary>
    /// 是否是試玩
    /// </summary>
    public static bool IsTest = false;

    /// <summary>
    /// 渠道號，4399渠道號為1100
    /// </summary>
    public static string ChannelId = "1100";
    /// <summary>
    /// 遊玩版本號，與後台一致
    /// </summary>
    public static string version = "1.0";
    /// <summary>
    /// 渠道號名稱
    /// </summary>
    public static string ChannelStr = "default";
    #endregion
    /// <summary> 角色數據 /// <summary>
    #region 角色數據
    /// <summary>
    /// 角色名稱
    /// </summary>
    public static string Name = "大神留名吧";
    /// <summary>
    /// 當前關卡等級
    /// </summary>
    public static int GameLv = 1;
    /// <summary>
    /// 角色持有金幣數
    /// </summary>
    public static int GoldCount = 0;
    /// <summary>
    /// 小人皮膚ID
    /// </summary>
    public static int BallSkinID = 1;
    /// <summary>
    /// 使用加速時間
    /// </summary>
    public static int SpeedUp = 0;
    /// <summary>
    /// 使用減速時間
    /// </summary>
    public static int Speed = 0;
    /// <summary>
    /// 離線獎勵領取時間
    /// </summary>
    public static int OfflineAward = 0;
    /// <summary>
    /// 當前遊戲時間
    /// </summary>
    public static string Timestamp = string.Empty;
    /// <summary>
    /// 背景音樂開關
    /// </summary>
    public static int MusicOnOff = 1;
    /// <summary>
    /// 震動開關
    /// </summary>
    public static int ShakeOnOff = 0;
    /// <summary>
    /// 是否引導
    /// </summary>
    public static int IsGuide = 0;
    /// <summary>
    /// 當前使用加速道具次數統計
    /// </summary>
    public static int CurrentSpeedUpTimes = 0;

    /// <summary>
    /// 轉盤每日次數
    /// </summary>
    public static int TurntableCount = 0;

    /// <summary>
    /// 上次轉盤時間戳
    /// </summary>
    public static long TurntableTimeStamp = 0;

    /// <summary>
    /// 簽到獎勵計數
    /// </summary>
    public static int SignDay = 0;
    /// <summary>
    /// 簽到的時間戳
    /// </summary>
    public static long SignTimeStamp = 0;
    /// <summary>
    /// 是否顯示領取簽到獎勵廣告
    /// 領取簽到之后就不顯示激勵廣告，第二天再顯示
    /// </summary>
    public static bool IsShowSignVideo = true;
    /// <summary> 
    /// 是否顯示轉盤激勵廣告
    /// 領取第八天后的轉盤后永遠不在顯示激勵廣告
    /// </summary>
    public static bool IsShowTurntableVideo = true;
    /// <summary>
    /// 新玩家該局觀看插屏廣告的次數
    /// </summary>
    public static int NewPlayerInteractionAdTimes = 0;

    /// <summary>
    /// 每天觀看插屏廣告的次數
    /// </summary>
    public static int EveryDayInteractionAdTimes = 0;

    /// <summary>
    /// 觀看激勵視頻廣告的次數
    /// </summary>
    public static int LookVideoAdTimes = 0;
    /// <summary>
    /// 觀看激勵視頻廣告的次數
    /// </summary>
    public static int SpeedVideoAdTimes = 0;

    /// <summary>
    /// 加速激勵視頻廣告使用次數
    /// </summary>
    public static int SpeedUpVideoAdTimes = 0;

    /// <summary>
    /// 新玩家該局觀看插屏廣告的次數上限
    /// </summary>
    public static readonly int NewPlayerInteractionAdTimes_MAX = 2;
    public static readonly int InteractionAdTimes_MAX = 20;
    /// <summary>
    /// 是否只有一次
    /// </summary>
    public static bool IsUpVideoTimesOnly = true;
    /// <summary>
    /// 连续不观看可获得免费视频的用户确认弹窗次数
    /// </summary>
    public static int ContinuousNotLookVideoAdTimes = 0;
    /// <summary>
    /// 连续不观看可获得免费视频的用户确认弹窗次数
    /// </summary>
    public static readonly int ContinuousNotLookVideoAdTimes_MAX = 4;

    /// <summary>
    /// 全屏游戏广告观看次数
    /// </summary>
    public static int LookFullScreenAdTimes = 0;

    /// <summary>
    /// 全屏游戏广告观看次数
    /// </summary>
    public static readonly int FullScreenAdTimes_MAX = 2;
    /// <summary>
    /// 玩家數據
    /// </summary>
    public static PlayerSaveData playerData = new PlayerSaveData();
    #endregion
    /// <summary>
    /// 當前選擇角色下標
    /// </summary>
    public static int CurrentSelectBallSkinIndex = 1;
    /// <summary>
    /// 當前角色使用加速時間
    /// </summary>
    public static int CurrentSpeedUpTime = 0;
    /// <summary>
    /// 显示金币双倍领取按钮显示状态
    /// </summary>
    public static bool IsShowDoubleBtn = false;
    /// <summary>
    /// 点中金币时按钮UI需要更改到的坐标
    /// </summary>
    public static Vector3 ClickGoldBtnPos = new Vector3(1000,1000,1100);
    /// <summary> 遊戲屬性數據 /// <summary>
    #region 遊戲屬性數據
    /// <summary>
    /// 是否播放插屏廣告
    /// </summary>
    public static bool IsPlayInteractionAd = true;
    public static readonly int LinePosLen = 50;
    /// <summary>
    /// 引力减速范围
    /// </summary>
    public static readonly float Turn = 0.037f;
    /// <summary>
    /// 跳躍高度
    /// </summary>
    public static readonly float Jump = 1.5f;
    public static float T_Speed = 0;
    public static float T_Float = 0;
    public static float T_Turn = 0;
    public static float T_Jump = 0;
    public static int T_AICount = 0;
    #endregion
    /// <summary> 重要遊戲物體 /// <summary>
    #region 重要遊戲物體物體
    /// <summary>
    /// 主相機
    /// </summary>
    public static Camera MainCamera;
    /// <summary>
    /// 遊戲背景圖
    /// </summary>
    public static Image RoadBg;
    /// <summary>
    /// 遊戲中相機座標
    /// </summary>
    public static Transform GamePoint;
    /// <summary>
    /// UI界面物體座標
    /// </summary>
    public static Transform UIPoint;
    /// <summary>
    /// 皮肤界面相机座标
    /// </summary>
    public static Transform SkinLockPoint;

    /// <summary>
    /// 道路父類座標
    /// </summary>
    public static Transform RoadPar;
    /// <summary>
    /// 球類父類座標
    /// </summary>
    public static Transform BallPar;
    /// <summary>
    /// 特效父类坐标
    /// </summary>
    public static Transform EffectPar;
    #endregion
    /// <summary> 道路數據 /// <summary>
    #region 道路數據
    /// <summary>
    /// 終點坐標
    /// </summary>
    public static Vector3 EndPos;
    /// <summary>
    /// 道路
    /// </summary>
    public static List<Vector3> Nodes;
    /// <summary>
    /// 當前等級數據
    /// </summary>
    public static LevelData LevelData;
    #endregion
    /// <summary> 皮膚數據 /// <summary>
    #region 皮膚數據
    /// <summary>
    /// 新解鎖的角色數據
    /// </summary>
    public static SkinData LockNewSkinData;

    #endregion
    /// <summary> 金幣數據 /// <summary>
    #region 金幣數據
    /// <summary>
    /// 金幣抵達位置
    /// </summary>
    public static Vector3 GoldEndPos;

    /// <summary>
    /// 金幣結算頁面數
    /// </summary>
    public static int CurrentGetGoldNum;

    #endregion

    public static Text T_Txt;
}
