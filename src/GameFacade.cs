/*
 * Connects the ball, props and main-game systems, the JSON configuration tables and the player's
 * save behind one object. Init must run first. It resolves scene anchors into GameDatas, fills the
 * lookup dictionaries, restores the save and skin table, then creates and initializes the three
 * systems and shows the main and start pages. Update and FixedUpdate then forward each frame to
 * the timer and the systems in a fixed order. Most other methods either forward to one system or
 * change one GameDatas value and rewrite the whole save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PEUtils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 全局调度器：连接各系统、界面与数据
/// </summary>
public class GameFacade : ISingleton<GameFacade>
{
    /// <summary>
    /// 定时器
    /// </summary>
    public PETimer peTimer;
    /// <summary>
    /// 游戏状态
    /// </summary>
    public GameState gameState;
    /// <summary>
    /// 震动规则
    /// </summary>
    public long[] shakePattern;

    /// <summary>
    /// Both dictionaries are keyed by skinId. On a fresh save, isLock is 1 for the current skin and
    /// 0 for every other skin.
    /// </summary>
    public Dictionary<int, SkinData> skinDict = new Dictionary<int, SkinData>();
    public Dictionary<int, SkinLockData> skinLockDict = new Dictionary<int, SkinLockData>();
    /// <summary>
    /// Holds one entry per line of SensitiveWords.txt.
    /// </summary>
    public string[] sensitiveArr;

    private BallSystem mBallSystem;
    private PropsSystem mPropsSystem;
    private MainGameSystem mMainGameSystem;

    private Dictionary<int, LevelData> mLevelDict = new Dictionary<int, LevelData>();
    private Dictionary<int, RoadData> mRoadDict = new Dictionary<int, RoadData>();
    private Dictionary<int, RoadSkinData> mRoadSkinDict = new Dictionary<int, RoadSkinData>();
    private List<NameData> mNameList;

    private GameFacade() { }

    /// <summary>
    /// These three properties read state created in Init, so they throw if used before it.
    /// </summary>
    public int nameListCount { get { return mNameList.Count; } }
    public IBall playerBall { get { return mBallSystem.playerBall; } }
    public List<IBall> balls { get { return mBallSystem.balls; } }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // InitScene runs first because it needs the root anchor objects already present in the
        // active scene.
        InitScene();
        peTimer = new PETimer();
        InitConfig();
        // The save loads before the skin table, because a fresh table unlocks
        // GameDatas.BallSkinID, which LoadPlayerData sets.
        LoadPlayerData();
        LoadSkinLockData();
        BallPool.Instance.Init();

        mBallSystem = new BallSystem();
        mPropsSystem = new PropsSystem();
        mMainGameSystem = new MainGameSystem();
        mBallSystem.Init();
        mPropsSystem.Init();
        mMainGameSystem.Init();

        // MainUI is shown before StartUI.
        UIManager.Instance.ShowUI(UIType.MainUI);
        UIManager.Instance.ShowUI(UIType.StartUI);
    }

    public void Update()
    {
        // The timer ticks before the systems, so its due callbacks run earlier in the same frame.
        peTimer.Update();
        mBallSystem.Update();
        mPropsSystem.Update();
        mMainGameSystem.Update();
    }

    public void FixedUpdate()
    {
        mBallSystem.FixedUpdate();
        mPropsSystem.FixedUpdate();
        mMainGameSystem.FixedUpdate();
    }

    private void InitScene()
    {
        GameDatas.MainCamera = Camera.main;
        GameDatas.GamePoint = MonoTools.FindGoByRoot("GamePoint").transform;
        GameDatas.UIPoint = MonoTools.FindGoByRoot("UIPoint").transform;
        GameDatas.SkinLockPoint = MonoTools.FindGoByRoot("SkinLockPoint").transform;
        GameDatas.RoadPar = MonoTools.FindGoByRoot("RoadPar").transform;
        GameDatas.BallPar = MonoTools.FindGoByRoot("BallPar").transform;
        GameDatas.EffectPar = MonoTools.FindGoByRoot("EffectPar").transform;
        GameDatas.RoadBg = MonoTools.FindGoByRoot("RoadBg").GetComponent<Image>();
    }

    /// <summary>
    /// 读取配置表
    /// </summary>
    private void InitConfig()
    {
        // Each table is keyed by its id. A duplicate id keeps the last entry, because the indexer
        // overwrites.
        foreach (LevelData item in FileTools.ReadFile<LevelModel>("LevelData.json").infoList)
        {
            mLevelDict[item.id] = item;
        }
        foreach (RoadData item in FileTools.ReadFile<RoadModel>("RoadData.json").infoList)
        {
            mRoadDict[item.id] = item;
        }
        foreach (RoadSkinData item in FileTools.ReadFile<RoadSkinModel>("RoadSkinData.json").infoList)
        {
            mRoadSkinDict[item.id] = item;
        }
        foreach (SkinData item in FileTools.ReadFile<SkinModel>("SkinData.json").infoList)
        {
            skinDict[item.skinId] = item;
        }
        // The name list keeps file order, because GetNameDataByRange indexes into it by position.
        mNameList = FileTools.ReadFile<NameModel>("NameData.json").infoList;
        sensitiveArr = File.ReadAllLines(Application.streamingAssetsPath + "/SensitiveWords.txt");
    }

    #region 存档
    /// <summary>
    /// 读取玩家数据
    /// </summary>
    private void LoadPlayerData()
    {
        string json = PlayerData.Instance.GetPlayerData();
        // When the stored text is empty, the current GameDatas values are written as the first
        // save instead of being read.
        if (json == string.Empty)
        {
            SavePlayerData();
            return;
        }
        PlayerSaveData data = JsonUtility.FromJson<PlayerSaveData>(json);
        // The parsed object is kept in GameDatas.playerData, and SavePlayerData writes back into
        // that same object.
        GameDatas.playerData = data;
        GameDatas.Name = data.name;
        GameDatas.GameLv = data.gameLv;
        GameDatas.BallSkinID = data.skin;
        GameDatas.GoldCount = data.goldCount;
        GameDatas.Speed = data.speedCount;
        GameDatas.SpeedUp = data.speedUpCount;
        GameDatas.OfflineAward = data.offLineCount;
        GameDatas.Timestamp = data.timeStamp;
        GameDatas.MusicOnOff = data.music;
        GameDatas.ShakeOnOff = data.shake;
        GameDatas.IsGuide = data.guide;
        GameDatas.CurrentSpeedUpTimes = data.currentSpeedUpTimes;
        GameDatas.NewPlayerInteractionAdTimes = data.newPlayerInteractionAdTimes;
        GameDatas.EveryDayInteractionAdTimes = data.everyDayInteractionAdTimes;
        GameDatas.LookVideoAdTimes = data.lookVideoAdTimes;
        GameDatas.TurntableCount = data.turntableCount;
        GameDatas.TurntableTimeStamp = data.turntableTimeStamp;
        GameDatas.SignDay = data.signDay;
        GameDatas.SignTimeStamp = data.signTimeStamp;
    }

    /// <summary>
    /// 保存玩家数据
    /// </summary>
    private void SavePlayerData()
    {
        // Every GameDatas value listed in LoadPlayerData is copied back and the whole record is
        // stored, so each setter below writes the complete save, not one field.
        PlayerSaveData data = GameDatas.playerData;
        data.name = GameDatas.Name;
        data.gameLv = GameDatas.GameLv;
        data.skin = GameDatas.BallSkinID;
        data.goldCount = GameDatas.GoldCount;
        data.speedCount = GameDatas.Speed;
        data.speedUpCount = GameDatas.SpeedUp;
        data.offLineCount = GameDatas.OfflineAward;
        data.timeStamp = GameDatas.Timestamp;
        data.music = GameDatas.MusicOnOff;
        data.shake = GameDatas.ShakeOnOff;
        data.guide = GameDatas.IsGuide;
        data.currentSpeedUpTimes = GameDatas.CurrentSpeedUpTimes;
        data.newPlayerInteractionAdTimes = GameDatas.NewPlayerInteractionAdTimes;
        data.everyDayInteractionAdTimes = GameDatas.EveryDayInteractionAdTimes;
        data.lookVideoAdTimes = GameDatas.LookVideoAdTimes;
        data.turntableCount = GameDatas.TurntableCount;
        data.turntableTimeStamp = GameDatas.TurntableTimeStamp;
        data.signDay = GameDatas.SignDay;
        data.signTimeStamp = GameDatas.SignTimeStamp;
        PlayerData.Instance.SetPlayerData(JsonUtility.ToJson(data));
    }

    /// <summary>
    /// 读取皮肤解锁表，首次只解锁玩家的皮肤
    /// </summary>
    private void LoadSkinLockData()
    {
        string json = PlayerData.Instance.GetLockSkinData();
        if (json == string.Empty)
        {
            // On first run, the table gets one entry per skin in SkinData.json.
            foreach (int skinId in skinDict.Keys)
            {
                SkinLockData data = new SkinLockData();
                data.skinId = skinId;
                data.isLock = skinId == GameDatas.BallSkinID ? 1 : 0;
                skinLockDict[skinId] = data;
            }
            SaveSkinLockDict();
            return;
        }
        foreach (SkinLockData data in JsonUtility.FromJson<SkinLockModel>(json).infoList)
        {
            skinLockDict[data.skinId] = data;
        }
    }

    /// <summary>
    /// 保存皮肤解锁数据
    /// </summary>
    public bool SaveSkinLockData(SkinLockData data)
    {
        // This replaces or adds the entry for that skin, then rewrites the whole table.
        skinLockDict[data.skinId] = data;
        return SaveSkinLockDict();
    }

    private bool SaveSkinLockDict()
    {
        SkinLockModel model = new SkinLockModel();
        model.infoList = new List<SkinLockData>(skinLockDict.Values);
        string json = JsonUtility.ToJson(model);
        PlayerData.Instance.SetLockSkinData(json);
        // Returns true only when reading the table back gives exactly the JSON just written.
        return PlayerData.Instance.GetLockSkinData() == json;
    }
    #endregion

    #region 配置数据
    public LevelData GetLevelDataById(int id)
    {
        // This and the two lookups below throw KeyNotFoundException for an id missing from the
        // table.
        return mLevelDict[id];
    }

    public RoadData GetRoadDataById(int id)
    {
        return mRoadDict[id];
    }

    public RoadSkinData GetRoadSkinDataById(int id)
    {
        return mRoadSkinDict[id];
    }

    /// <summary>
    /// 按索引取名字，并记录已用的索引
    /// </summary>
    public string GetNameDataByRange(int key)
    {
        // The index is recorded in GameRuler.nameList before the lookup. The key must lie from 0
        // to nameListCount - 1.
        GameRuler.nameList.Add(key);
        return mNameList[key].name;
    }
    #endregion

    #region 球系统
    public void AddBall(IBall ball)
    {
        mBallSystem.AddBall(ball);
    }

    public void SetPlayer(IBall ball)
    {
        mBallSystem.SetPlayer(ball);
    }

    public void ClearBall()
    {
        mBallSystem.ClearBall();
    }

    public void RecycleAllBall()
    {
        mBallSystem.RecycleAllBall();
    }

    public List<IBall> GameBallRankList()
    {
        return mBallSystem.GameBallRankList();
    }

    public Vector3 GetPlayerPosition()
    {
        return mBallSystem.GetPlayerPosition();
    }

    public float PlayerToEndDistance()
    {
        return mBallSystem.PlayerToEndDistance();
    }

    public void SetIsUpdateBallTakeTheLead(bool bl)
    {
        mBallSystem.SetIsUpdateBallTakeTheLead(bl);
    }

    public void SetPlayerYourShow(bool bl)
    {
        mBallSystem.SetPlayerYourShow(bl);
    }

    public void SetPlayerShow(bool bl)
    {
        mBallSystem.SetPlayerShow(bl);
    }

    public void SetPlayerSpeed()
    {
        mBallSystem.SetPlayerSpeed();
    }

    public void AddRankListBall(IBall ball)
    {
        mBallSystem.AddRankBall(ball);
    }

    public List<IBall> GetRankBallList()
    {
        return mBallSystem.rankList;
    }
    #endregion

    #region 游戏流程
    public void StartGame()
    {
        mMainGameSystem.StartGame();
    }

    public void WinGame()
    {
        mMainGameSystem.WinGame();
    }

    public void FailedGame()
    {
        mMainGameSystem.FailedGame();
    }

    public void ResetGame()
    {
        mMainGameSystem.ResetGame();
    }

    public void LockNewSkin()
    {
        mMainGameSystem.LockNewSkin();
    }

    public void CollectNewSkin()
    {
        mMainGameSystem.CollectNewSkin();
    }

    public void CountDownBeforeStart()
    {
        mMainGameSystem.CountDownBeforeStart();
    }

    public void ColliderEnterProps(IBall ball, ProsType type)
    {
        mPropsSystem.ColliderEnterProps(ball, type);
    }
    #endregion

    #region 玩家数据
    public void AddGoldCount(int count)
    {
        GameDatas.GoldCount += count;
        SavePlayerData();
    }

    public void AddGameLv()
    {
        GameDatas.GameLv++;
        SavePlayerData();
    }

    public void AddGameOffLineAwardTime()
    {
        GameDatas.OfflineAward++;
        SavePlayerData();
    }

    public void AddGameSpeedTime()
    {
        GameDatas.Speed++;
        SavePlayerData();
    }

    public void AddGameSpeedUpTime()
    {
        GameDatas.SpeedUp++;
        SavePlayerData();
    }

    public int GetCurrentSpeedUpTimes()
    {
        return GameDatas.CurrentSpeedUpTimes;
    }

    public void SetCurrentSpeedUpTimes()
    {
        GameDatas.CurrentSpeedUpTimes++;
        SavePlayerData();
    }

    public int GetCurrentSpeedUpTime()
    {
        return GameDatas.CurrentSpeedUpTime;
    }

    /// <summary>
    /// CurrentSpeedUpTime is not part of the saved record, so this setter does not save.
    /// </summary>
    public void SetCurrentSpeedUpTime(int time)
    {
        GameDatas.CurrentSpeedUpTime = time;
    }

    public void SetPlayerName(string name)
    {
        GameDatas.Name = name;
        mBallSystem.SetPlayerName(name);
        SavePlayerData();
    }

    public void SetPlayerSkin(int skinId)
    {
        GameDatas.BallSkinID = skinId;
        mBallSystem.SetPlayerSkin(skinId);
        SavePlayerData();
    }

    public void SetPlayerGuide(int guide)
    {
        GameDatas.IsGuide = guide;
        SavePlayerData();
    }

    public void SetPlayerMusic(int music)
    {
        GameDatas.MusicOnOff = music;
        SavePlayerData();
    }

    public void SetPlayerShake(int shake)
    {
        GameDatas.ShakeOnOff = shake;
        SavePlayerData();
    }

    public void SetTimeStamp(string timeStamp)
    {
        GameDatas.Timestamp = timeStamp;
        SavePlayerData();
    }

    public int GetTurntableCount()
    {
        return GameDatas.TurntableCount;
    }

    public void SetTurntableCount(int count)
    {
        GameDatas.TurntableCount = count;
        SavePlayerData();
    }

    public long GetTurntableTimeStamp()
    {
        return GameDatas.TurntableTimeStamp;
    }

    public void SetTurntableTimeStamp(long timeStamp)
    {
        GameDatas.TurntableTimeStamp = timeStamp;
        SavePlayerData();
    }

    public int GetSignDay()
    {
        return GameDatas.SignDay;
    }

    public void SetSignDay(int day)
    {
        GameDatas.SignDay = day;
        SavePlayerData();
    }

    public long GetSignTimeStamp()
    {
        return GameDatas.SignTimeStamp;
    }

    public void SetSignTimeStamp(long timeStamp)
    {
        GameDatas.SignTimeStamp = timeStamp;
        SavePlayerData();
    }

    public void SetNewPlayerInteractionAdTimes()
    {
        GameDatas.NewPlayerInteractionAdTimes++;
        SavePlayerData();
    }

    public int GetCurrentSelectBallSkinIndex()
    {
        // CurrentSelectBallSkinIndex is likewise not part of the saved record.
        return GameDatas.CurrentSelectBallSkinIndex;
    }
    #endregion

    #region 广告
    /// <summary>
    /// 激励视频：看完计数后回调
    /// </summary>
    public void PlayVideoAd(Action<bool> callback)
    {
        SdkManager.Instance.PlayVideoAd((bool completed) =>
        {
            // Only a completed ad raises the watch count and resets the streak without ads. The
            // callback gets the same flag in both cases.
            if (completed)
            {
                GameDatas.LookVideoAdTimes++;
                GameDatas.ContinuousNotLookVideoAdTimes = 0;
                SavePlayerData();
            }
            callback(completed);
        });
    }

    /// <summary>
    /// 插屏广告：新玩家玩满局数后，且每天未超上限
    /// </summary>
    public void PlayInteractionAd()
    {
        // The ad plays only after two checks pass. The new-player count must have reached its
        // maximum, and today's count must be below its limit. The count is then raised and saved
        // before the ad is requested.
        if (GameDatas.NewPlayerInteractionAdTimes < GameDatas.NewPlayerInteractionAdTimes_MAX)
        {
            return;
        }
        if (GameDatas.EveryDayInteractionAdTimes >= GameDatas.InteractionAdTimes_MAX)
        {
            return;
        }
        GameDatas.EveryDayInteractionAdTimes++;
        SavePlayerData();
        SdkManager.Instance.PlayInteractionAd();
    }

    public void PlayFullScreenAd()
    {
        // The full-screen count is not part of the saved record, so it is not written.
        GameDatas.LookFullScreenAdTimes++;
        SdkManager.Instance.PlayFullScreenAd();
    }
    #endregion

    #region 声音与震动
    public void PlayTapSound()
    {
        SoundHelper.Instance.PlaySound(ResName.tapMusic, 3, GameDatas.MusicOnOff);
    }

    public void PlayOffSound()
    {
        SoundHelper.Instance.PlaySound(ResName.offMusic, 3, GameDatas.MusicOnOff);
    }

    public void PlayShake(int shakenub)
    {
        // Vibration happens only when ShakeOnOff is 1, and shakePattern is passed through
        // unchanged.
        if (GameDatas.ShakeOnOff == 1)
        {
            SdkManager.Instance.ShakeHands(shakePattern, shakenub);
        }
    }
    #endregion

    #region 统计
    public void UMStartLv(int lv)
    {
        // The level number is sent as its decimal string; this and the two calls below work the
        // same way.
        Umeng.Analytics.Event(UMEvent.StartLv, lv.ToString());
    }

    public void UMFailedLv(int lv)
    {
        Umeng.Analytics.Event(UMEvent.FailedLv, lv.ToString());
    }

    public void UMWinLv(int lv)
    {
        Umeng.Analytics.Event(UMEvent.WinLv, lv.ToString());
    }
    #endregion

    public void Log(string msg)
    {
        Debug.Log(msg);
    }
}
