/*
 * Runs a round from the lobby to the result. IntoMainUI loads the level, spawns the player ball
 * and snaps the camera to the UI point. StartGame swaps the UI, builds the path node list and
 * moves the camera to the game point, and one second later starts spawning AI balls. The AI balls
 * fill a grid behind the start, each after a random delay and with a speed taken from the level's
 * mid and top percentages. WinGame and FailedGame each change gameState only once, and the success
 * screen appears after timed delays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PEUtils;
using DG.Tweening;

/// <summary>
/// 主系統：管理遊戲流程、UI狀態、角色生成與相機切換
/// </summary>
class MainGameSystem : IGameSystem
{
    /// <summary>
    /// 生成索引
    /// </summary>
    private int mCreateIndex;

    /// <summary>
    /// aiBall数量
    /// </summary>
    private int AIerCount = GameDatas.T_AICount;
    /// <summary>
    /// 速度
    /// </summary>
    private float Speed = GameDatas.T_Speed;

    /// <summary>
    /// 生成高度
    /// </summary>
    private float mHeight = 0.5f;

    /// <summary>
    /// aiBall间距
    /// </summary>
    private float space = 0.25f;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        
        // Init goes straight into the lobby, so the level and player ball exist before StartGame
        // is called.
        IntoMainUI();
    }

    /// <summary>
    /// 每帧更新
    /// </summary>

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 惡構
    /// </summary>
    public override void Release()
    {
        base.Release();
    }

    #region 主界面
    /// <summary>
    /// 進入主界面
    /// </summary>
    private void IntoMainUI()
    {
        mFacade.Log("IntoMainUI");
        // Old balls and the names GameRuler has used are cleared first, so ResetGame does not pile
        // up balls from earlier rounds.
        mFacade.ClearBall();
        GameRuler.nameList.Clear();

        // Order matters: SetLevelData resets Speed from the level's base speed, and SetPlayer then
        // reads and may reduce it.
        SetLevelData();
        SetPlayer();
        SetCamera();
    }
    /// <summary>
    /// 設定等級數據
    /// </summary>
    private void SetLevelData()
    {
        mFacade.Log("SetLevelData");
        int lv = GameDatas.GameLv;
        // Levels above 99 reuse level 99's data. For example, GameLv 150 loads level 99, and
        // GameDatas.GameLv itself stays 150.
        if(lv >= 99)
        {
            lv = 99;
        }
        GameDatas.LevelData = mFacade.GetLevelDataById(lv);

        // The previous road is destroyed before the new prefab is parented, so RoadPar holds one
        // road at a time.
        MonoTools.DestroyGoAllChild(GameDatas.RoadPar);
        LevelData data = GameDatas.LevelData;
        RoadData roadData = mFacade.GetRoadDataById(data.roadId);
        RoadSkinData roadSkinData = mFacade.GetRoadSkinDataById(data.skinId);
        GameObject road = ResourceManager.Instance.GetRoadByLv(roadData.name);
        MonoTools.SetGoParent(road, GameDatas.RoadPar.gameObject);
        //設置道路紋理
        Texture roadTexture = ResourceManager.Instance.GetRoadTexture(roadSkinData.skin);
        MonoTools.SetRoadTexture(road, roadTexture);
        //設置背景
        GameDatas.RoadBg.sprite = ResourceManager.Instance.GetBgSprite(roadSkinData.bg);

        // These per-level values replace the field defaults. CreateAIerBall reads AIerCount, and
        // both player and AI speeds derive from Speed.
        AIerCount = data.aICount;
        Speed = data.baseSpeed;
    }
    /// <summary>
    /// 設定角色數據
    /// </summary>
    private void SetPlayer()
    {
        mFacade.Log("SetPlayer");

        GameObject go = BallPool.Instance.GetBall();
        // A value of 3 or more cuts the shared Speed field by 10%, for example from 5 to 4.5. AI
        // speeds in CreateBall are based on the same field, so they drop too. SetLevelData resets
        // Speed each time, so the cut never compounds.
        if (GameFacade.Instance.GetCurrentSpeedUpTime() >= 3)
        {
            Speed *= 0.9f;
        }
        // The player always spawns at the origin, the empty middle of the grid's front row in
        // GetPosByCountIndex.
        PlayerBall pb = new PlayerBall(GameDatas.Name, go, Speed, GameDatas.BallSkinID, Vector3.zero);
        //設置玩家
        mFacade.SetPlayer(pb);
        mFacade.AddBall(pb);
    }
    /// <summary>
    /// 設立相機位置
    /// </summary>
    private void SetCamera()
    {
        mFacade.Log("SetCamera");

        // The camera snaps here without a tween, unlike the two-second move in StartCameraRotate.
        GameDatas.MainCamera.transform.position = GameDatas.UIPoint.position;
        GameDatas.MainCamera.transform.eulerAngles = GameDatas.UIPoint.eulerAngles;
    }

    /// <summary>
    /// 設定路徑
    /// </summary>
    private void SetPath()
    {
        mFacade.Log("SetPath");

        //設置終點
        GameDatas.EndPos = MonoTools.FindGoByRoot("End").transform.position;
        GameDatas.Nodes = new List<Vector3>();
        List<Vector3> nodes = new List<Vector3>();
        //設置路線2點
        foreach (Transform item in MonoTools.FindGoByRoot("Road").transform)//根物體
        {
            nodes.Add(item.position);
        }
        GameDatas.Nodes = nodes;
        // Resetting the index makes the first two AI balls spawned this round get the fixed mid
        // and top speeds again.
        mCreateIndex = 0;


    }
    #endregion

    #region 遊戲流程
    /// <summary>
    /// 開始遊戲
    /// </summary>
    public void StartGame()
    {
        mFacade.UMStartLv(GameDatas.GameLv);
        mFacade.gameState = GameState.Start;
        mFacade.SetNewPlayerInteractionAdTimes();

        // This counter goes up on every game start.
        GameDatas.ContinuousNotLookVideoAdTimes++;

        UIManager.Instance.HideUI(UIType.MainUI);
        UIManager.Instance.HideUI(UIType.StartUI);
        // IsGuide 0 shows the guide screen in place of the normal game UI.
        if (GameDatas.IsGuide == 0)
        {
            UIManager.Instance.ShowUI(UIType.GuideUI);
        }
        else
        {
            UIManager.Instance.ShowUI(UIType.GameUI);
        }
        mFacade.SetPlayerSpeed();
        // SetPath must run before StartCameraRotate, whose delayed CreateAIerBall passes
        // GameDatas.Nodes to each AI ball.
        SetPath();
        //開啟相機移動
        StartCameraRotate();
    }

    /// <summary>
    /// 遊戲勝利
    /// </summary>
    public void WinGame()
    {
        // The guard turns repeated win calls into no-ops, so the success timers are scheduled only
        // once.
        if (mFacade.gameState != GameState.End)
        {
            mFacade.gameState = GameState.End;
            ShowSuccessUI();
        }
    }

    /// <summary>
    /// 遊戲失敗
    /// </summary>
    public void FailedGame()
    {
        // A fail is ignored once the game has ended or already failed, so a finished win cannot
        // turn into a loss.
        if (mFacade.gameState != GameState.Die && mFacade.gameState != GameState.End)
        {
            mFacade.UMFailedLv(GameDatas.GameLv);
            mFacade.gameState = GameState.Die;
            UIManager.Instance.HideUI(UIType.GameUI);
            UIManager.Instance.ShowUI(UIType.GameFailUI);
        }
    }

    /// <summary>
    /// 重置遊戲
    /// </summary>
    public void ResetGame()
    {
        mFacade.Log("ResetGame");
        
        UIManager.Instance.HideUI(UIType.GameSuccessUI);
        UIManager.Instance.HideUI(UIType.GameFailUI);
        UIManager.Instance.ShowUI(UIType.MainUI);
        UIManager.Instance.ShowUI(UIType.StartUI);
        IntoMainUI();
        
    }

    /// <summary>
    /// 鎖住新皮肤
    /// </summary>
    public void LockNewSkin()
    {
        GameDatas.MainCamera.transform.position = GameDatas.SkinLockPoint.position;
        GameDatas.MainCamera.transform.eulerAngles = GameDatas.SkinLockPoint.eulerAngles;

        UIManager.Instance.HideUI(UIType.MainUI);
        UIManager.Instance.HideUI(UIType.StartUI);
        UIManager.Instance.ShowUI(UIType.LockNewSkinUI);
    }

    /// <summary>
    /// 收集皮肤成功
    /// </summary>
    public void CollectNewSkin()
    {
        // SetCamera moves the camera back from the skin showcase point to the UI point.
        SetCamera();
        UIManager.Instance.HideUI(UIType.LockNewSkinUI);
        UIManager.Instance.ShowUI(UIType.MainUI);
        UIManager.Instance.ShowUI(UIType.StartUI);
    }

    /// <summary>
    /// 游戏开始倒计时前
    /// </summary>
    public void CountDownBeforeStart()
    {
        // This passes false, the opposite of the call BallMono makes when a ball reaches the end.
        mFacade.SetIsUpdateBallTakeTheLead(false);
        mFacade.gameState = GameState.Game;
        foreach (IBall item in mFacade.balls)
        {
            item.pAttr.ballState = BallState.Game;
            // Every ball in mFacade.balls, the player included, switches to skin 1 and plays its
            // endOnClip.
            item.SetSkin(1);
            item.PlaySound(item.audioAttr.endOnClip, 0.9f);
        }
    }


    #endregion

    #region 成功
    /// <summary>
    /// 顯示成功介面
    /// </summary>
    private void ShowSuccessUI()
    {
        // After a win, GetToEnd is broadcast 4000 ms later, and the game UI changes to the success
        // UI 2000 ms after that, 6 s in total.
        mFacade.peTimer.AddTimeTask(() =>
        {
            EventCenter.Broadcast(EventType.GetToEnd);
            mFacade.peTimer.AddTimeTask(() =>
            {
                UIManager.Instance.HideUI(UIType.GameUI);
                UIManager.Instance.ShowUI(UIType.GameSuccessUI);
            }, 2000, PETimeUnit.Millisecond, 1);
        }, 4000, PETimeUnit.Millisecond, 1);
    }
    #endregion

    #region 設立小人

    /// <summary>
    /// 開始相機移動
    /// </summary>
    private void StartCameraRotate()
    {
        // The camera takes 2 s to reach the game point, and AI spawning starts at 1 s, so balls
        // appear while the camera is still moving.
        GameDatas.MainCamera.transform.DOMove(GameDatas.GamePoint.position, 2);
        GameDatas.MainCamera.transform.DORotate(GameDatas.GamePoint.eulerAngles, 2); 
        //顯示玩家標識
        mFacade.SetPlayerYourShow(true);
        mFacade.peTimer.AddTimeTask(CreateAIerBall, 1000);
    }

    /// <summary>
    /// 創建一個小人
    /// </summary>
    /// <param name="pos">小人的生成位置</param>
    private void CreateBall(Vector3 pos)
    {
        // Integer Random.Range leaves out its upper bound, so each AI ball appears 0–999 ms after
        // scheduling.
        int randomTime = UnityEngine.Random.Range(0, 1000);
        mFacade.peTimer.AddTimeTask(() =>
        {
            // The index is counted when the delayed task runs, not when it is scheduled. The
            // "first" and "second" balls are therefore decided by random spawn order, not by grid
            // slot.
            mCreateIndex++;
            // midFloat and topFloat are percentages. With Speed 5, mid 90 and top 110, the first
            // ball gets 4.5, the second 5.5, and the rest a random value between them.
            float midNum = GameDatas.LevelData.midFloat / 100f;
            float topNum = GameDatas.LevelData.topFloat / 100f;

            float speed = 0;

            // Integer range 1–30 leaves out 30, so AI skins are 1 to 29.
            int skinIndex = UnityEngine.Random.Range(1, 30);

            if (mCreateIndex == 1)
            {
                speed = Speed * midNum;
            }
            else if (mCreateIndex == 2)
            {
                speed = Speed * topNum;
            }
            else
            {
                speed = Speed * UnityEngine.Random.Range(midNum, topNum);
            }

            // Each speed-up use beyond 2 slows AI balls by 2%, capped at 10%. Four uses give 4%,
            // so 5.5 becomes 5.28, and eight uses would give 12% but are clamped to 10%.
            int extraSpeedUpTimes = GameFacade.Instance.GetCurrentSpeedUpTimes() - 2;
            if (extraSpeedUpTimes > 0)
            {
                float num = 0.02f * extraSpeedUpTimes;

                num = Mathf.Clamp(num, 0f, 0.1f);

                speed = speed * (1 - num);
            }

            AIerBall ball = new AIerBall(mFacade.GetNameDataByRange(GameRuler.GetNameOnlyKey()), BallPool.Instance.GetBall(), speed, skinIndex, pos, GameDatas.Nodes);
            mFacade.AddBall(ball);
        }, randomTime);
    }

    /// <summary>
    /// 生成小人集合
    /// </summary>
    private void CreateAIerBall()
    {
        // Counts of 4 and 7 get custom back rows. Other counts fill slots 1..N from
        // GetPosByCountIndex.
        if (AIerCount == 4)
        {
            for (int i = 0; i < AIerCount; i++)
            {
                Vector3 pos;

                if (i < 2)
                {
                    pos = GetPosByCountIndex(i + 1);
                    //创建机器人
                    CreateBall(pos);
                }
                else if (i == 2)
                {
                    // With space 0.25, slots 3 and 4 of the 4-ball layout sit at x -0.25 and z
                    // ±0.125, making a 2+2 block behind the front pair.
                    pos = new Vector3(-space, mHeight, -space / 2);
                    //创建机器人
                    CreateBall(pos);
                }
                else
                {
                    pos = new Vector3(-space, mHeight, space / 2);
                    //创建机器人
                    CreateBall(pos);
                }
            }
        }
        else if (AIerCount == 7)
        {

            for (int i = 0; i < AIerCount; i++)
            {
                Vector3 pos;

                if (i < 5)
                {
                    pos = GetPosByCountIndex(i + 1);
                    //创建机器人
                    CreateBall(pos);
                }
                else if (i == 5)
                {
                    // The 7-ball layout takes slots 1–5 (rows of 2 and 3), then adds a two-ball
                    // third row at z ±0.125, giving 2-3-2.
                    pos = new Vector3(-space * 2, mHeight, -space / 2);
                    //创建机器人
                    CreateBall(pos);
                }
                else
                {
                    pos = new Vector3(-space * 2, mHeight, space / 2);
                    //创建机器人
                    CreateBall(pos);
                }
            }
        }
        else
        {
            for (int i = 0; i < AIerCount; i++)
            {
                // An index above 8 matches no case and returns Vector3.zero, the same spot as the
                // player.
                Vector3 pos = GetPosByCountIndex(i + 1);
                //创建机器人
                CreateBall(pos);
            }
        }
    }
    /// <summary>
    /// 根據台上小人数目索引获取相应生成坐标
    /// </summary>
    /// <param name="index">小人数目索引</param>
    /// <returns>生成坐标</returns>
    private Vector3 GetPosByCountIndex(int index)
    {
        Vector3 vec = Vector3.zero;
        // Slot grid: the front row x=0 has two balls at z ±space around the player. Rows at
        // x=-space and x=-2·space hold three each at z 0, -space and +space.
        switch (index)
        {
            case 1:
                vec = new Vector3(0, mHeight, -space);
                break;
            case 2:
                vec = new Vector3(0, mHeight, space);
                break;
            case 3:
                vec = new Vector3(-space, mHeight, 0);
                break;
            case 4:
                vec = new Vector3(-space, mHeight, -space);
                break;
            case 5:
                vec = new Vector3(-space, mHeight, space);
                break;
            case 6:
                vec = new Vector3(-space * 2, mHeight, 0);
                break;
            case 7:
                vec = new Vector3(-space * 2, mHeight, -space);
                break;
            case 8:
                vec = new Vector3(-space * 2, mHeight, space);
                break;
        }
        return vec;
    }
    #endregion
}
