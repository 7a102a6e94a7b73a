/*
 * Drives the in-race HUD. Each Init resets the overlay and runs a 3-2-1 countdown, then a flashing
 * start text, and then tells the facade to start. UpdateUI moves the progress slider and redraws a
 * top-three board plus the player's own row. The GetToEnd event shows the finish panel with rank,
 * sound and particles. The countdown is a chain of timer tasks and DOTween completion callbacks
 * that share mCountDown and mFadeCount, so InitGO must reset both before CountDownBegin starts the
 * chain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 游戏中UI控制类
/// </summary>
class GameUI : IBaseUI
{
    public Text mLevelTxt;  //当前关卡
    public Slider mGameSlider;
    public GameObject mOkGo;    //到达终留UI
    public GameObject mCountDownGo; //倒计时
    public Image mCountDownGoBg;
    public GameObject mOkImg;   //完成赛跑

    public GameObject mChampionImg; //是冠军
    public Text mRankTxt;
    /// <summary>
    /// Slots 0 to 2 hold the top three rows, and slot 3 holds the player's own row when the player
    /// is outside them, so both arrays need four entries.
    /// </summary>
    public Image[] mRankImgArr = new Image[4];
    public Text[] mRankTxtArr = new Text[4];

    public Text mGameLevelTxt;  //关卡
    public Text mCountDownTxt;  //倒计时
    public Text mGoTxt;
    public Image mSpecialImg;
    public AudioClip mCountDownClip;
    public ParticleSystem mStarParticle;
    public ParticleSystem mLightParticle;
    /// <summary>
    /// Set per level by IsShowSpecial; when true, each countdown tick fades in mSpecialImg.
    /// </summary>
    private bool isShowSpecial;
    private bool isInitList = true;
    /// <summary>
    /// 倒计时
    /// </summary>
    private int mCountDown = 3;
    /// <summary>
    /// Counts the extra hide/show rounds of mGoTxt after it first appears; InitGO resets it to 5,
    /// which gives six flashes.
    /// </summary>
    private int mFadeCount = 5;

    public override void Init()
    {
        base.Init();
        FirstInit();
        InitData();
        InitGO();
        SdkManager.Instance.PlayBannerAd();
    }

    void FirstInit()
    {
        // Init runs each time the panel opens, but this guard lets the GetToEnd listener be
        // registered only on the first call.
        if (!isInitList) return;
        isInitList = false;
        
        InitEvent();
    }

    /// <summary>
    /// 初始化监听
    /// </summary>
    void InitEvent()
    {
        EventCenter.AddListener(EventType.GetToEnd, GetToEnd);
    }

    /// <summary>
    /// 初始化具体数据
    /// </summary>
    void InitData()
    {
        mLevelTxt.text = GameDatas.GameLv.ToString();
        mGameLevelTxt.text = "关卡" + GameDatas.GameLv;
        IsShowSpecial();
    }

    /// <summary>
    /// 显示倒计时
    /// </summary>
    void InitGO()
    {
        mOkGo.SetActive(false);
        mChampionImg.SetActive(false);
        mOkImg.SetActive(false);
        mCountDownGo.SetActive(true);
        // Zero-duration fades set alpha at once: the background and level text become visible, and
        // the special image and countdown number become hidden.
        mCountDownGoBg.DOFade(1f, 0f);
        mGameLevelTxt.DOFade(1f, 0f);
        mSpecialImg.DOFade(0f, 0f);
        mCountDownTxt.gameObject.SetActive(true);
        mCountDownTxt.DOFade(0f, 0f);
        // The number starts at twice its size, and CountDownNum shrinks it back to 1 while fading
        // it in.
        mCountDownTxt.transform.localScale = new Vector3(2f, 2f, 2f);

        mCountDown = 3;
        mFadeCount = 5;

        CountDownBegin();
        
    }


    public override void ShowUI()
    {
        base.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
    }

    /// <summary>
    /// 更新UI中数据
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();
        mGameSlider.value = GameFacade.Instance.PlayerToEndDistance();

        // While racing, the board follows the live ordering; at End it switches to the final list,
        // the same one GetRankIndex reads, so the board and the rank message agree.
        if (GameFacade.Instance.gameState != GameState.End)
        {
            /// 更新小球排名数据
            BallRankList(GameFacade.Instance.GameBallRankList());
        }
        else if (GameFacade.Instance.gameState == GameState.End)
        {
            BallRankList(mFacade.GetRankBallList());

        }
    }

    /// <summary>
    /// For each top slot i, the slot is hidden first and shown again only if the list has an entry
    /// at index i, so a list shorter than three leaves the trailing slots hidden. Slot 3 is handled
    /// in the same inner loop: until a top slot has held the player, finding the player at index j
    /// writes "j+1. name" there; after that, slot 3 is hidden. Example: a player at index 5 shows
    /// "6. name" in slot 3; a player at index 1 is written there first and hidden once i reaches 1.
    /// </summary>
    void BallRankList(List<IBall> balls)
    {
        bool isPlayerInTopThree = false;
        for (int i = 0; i < 3; i++)
        {
            mRankTxtArr[i].gameObject.SetActive(false);
            mRankImgArr[i].gameObject.SetActive(false);

            for (int j = 0; j < balls.Count; j++)
            {
                if (i == j)
                {
                    if (balls[i].pAttr.ballType == BallType.Player)
                    {
                        isPlayerInTopThree = true;
                    }
                    mRankTxtArr[i].gameObject.SetActive(true);
                    mRankImgArr[i].gameObject.SetActive(true);
                    mRankTxtArr[i].text = RankItemColorTxt(balls[i].pAttr.ballType, (j + 1) + ". " + balls[i].name);
                    mRankImgArr[i].sprite = RankItemBg(balls[i].pAttr.ballType);
                }

                if (isPlayerInTopThree)
                {
                    mRankTxtArr[3].gameObject.SetActive(false);
                    mRankImgArr[3].gameObject.SetActive(false);
                }
                else
                {
                    if (balls[j].pAttr.ballType == BallType.Player)
                    {
                        mRankTxtArr[3].gameObject.SetActive(true);
                        mRankImgArr[3].gameObject.SetActive(true);
                        mRankTxtArr[3].text = RankItemColorTxt(balls[j].pAttr.ballType, (j + 1) + ". " + balls[j].name);
                        mRankImgArr[3].sprite = RankItemBg(balls[j].pAttr.ballType);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns null for any ball type other than Player and AIer.
    /// </summary>
    Sprite RankItemBg(BallType type)
    {
        Sprite spr = null;
        switch (type)
        {
            case BallType.Player:
                spr = ResourceManager.Instance.GetGameRankPlayerBg();
                break;
            case BallType.AIer:
                spr = ResourceManager.Instance.GetGameRankAIerBg();
                break;
        }
        return spr;
    }

    /// <summary>
    /// Wraps str in purple for the player and white for AI balls; any other type gives an empty
    /// string.
    /// </summary>
    string RankItemColorTxt(BallType type, string str)
    {
        string temp = string.Empty;
        switch (type)
        {
            case BallType.Player:
                temp = ColorTools.SetMsgColor(Colors.purple, str);
                break;
            case BallType.AIer:
                temp = ColorTools.SetMsgColor(Colors.white, str);
                break;
        }
        return temp;
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    void CountDownBegin()
    {
        // The level title fades out over one second, the same length as the 1000 ms delay before
        // the first digit.
        mGameLevelTxt.DOFade(0f, 1f);
        //  倒计数 时 小球参与游戏
        GameFacade.Instance.peTimer.AddTimeTask(CountDownNum, 1000, PETimeUnit.Millisecond, 1);
    }

    /// <summary>
    /// One countdown tick: shows mCountDown, fades it in and shrinks it from 2 to 1 over 0.5 s; the
    /// scale tween's completion starts the next step.
    /// </summary>
    void CountDownNum()
    {
        if (isShowSpecial)
        {
            mSpecialImg.DOFade(1f, 1f);
        }
        SoundHelper.Instance.PlaySound(ResName.countDownMusic, 3, GameDatas.MusicOnOff);

        mCountDownTxt.text = mCountDown.ToString();
        mCountDownTxt.DOFade(1f, 0.5f);
        mCountDownTxt.transform.DOScale(Vector3.one, 0.5f).onComplete = CountDownComplete;

    }

    /// <summary>
    /// Resets alpha and scale for the next digit. With mCountDown at 3, the ticks show 3, 2 and 1;
    /// after 1 the chain moves on to CountDownGo.
    /// </summary>
    void CountDownComplete()
    {
        mCountDownTxt.DOFade(0f, 0f);
        mCountDownTxt.transform.localScale = new Vector3(2f, 2f, 2f);
        if (mCountDown > 1)
        {
            mCountDown--;
            CountDownNum();
        }
        else
        {
            CountDownGo();
        }
    }

    void CountDownGo()
    {
        mCountDownTxt.gameObject.SetActive(false);
        mCountDownGoBg.DOFade(0f, 0.5f);
        mSpecialImg.DOFade(0f, 0.5f);
        // The start call comes only after the last digit, while the start text is still flashing.
        mFacade.CountDownBeforeStart();

        CountDownGoTxtShow();
    }

    void CountDownGoTxtShow()
    {
        mGoTxt.gameObject.SetActive(true);
        GameFacade.Instance.peTimer.AddTimeTask(CountDownGoTxtHide, 50, PETimeUnit.Millisecond, 1);
    }

    /// <summary>
    /// Show and hide alternate every 50 ms. With mFadeCount at 5, the text appears six times before
    /// the whole countdown overlay is switched off.
    /// </summary>
    void CountDownGoTxtHide()
    {
        mGoTxt.gameObject.SetActive(false);
        if (mFadeCount > 0)
        {
            mFadeCount--;
            GameFacade.Instance.peTimer.AddTimeTask(CountDownGoTxtShow, 50, PETimeUnit.Millisecond, 1);
        }
        else
        {
            mCountDownGo.SetActive(false);
        }
    }

    /// <summary>
    /// 实现公示
    /// </summary>
    public void GetToEnd()
    {
        // Reached through the GetToEnd event. Rank 1 shows the champion image and any other rank
        // the finish image; both cases play the celebration sound and fire the particles at
        // GameDatas.EndPos.
        mOkGo.SetActive(true);
        int rank = GetRankIndex();
        mRankTxt.text = GetRankMessage(rank);
        if (rank == 1)
        {
            mChampionImg.SetActive(true);
        }
        else
        {
            mOkImg.SetActive(true);
        }
        SoundHelper.Instance.PlaySound(ResName.celebrateMusic, 3, GameDatas.MusicOnOff);

        mStarParticle.transform.position = GameDatas.EndPos;
        mLightParticle.transform.position = GameDatas.EndPos;
        mStarParticle.Play();
        mLightParticle.Play();

    }

    void IsShowSpecial()
    {
        // The special art shows only when this level equals the condition of the skin that
        // ResidueLevel returns. Condition 5 at level 5 gives residue 0 and true; level 4 gives 1
        // and false. A null result also gives false.
        SkinData data = GameRuler.ResidueLevel(GameDatas.GameLv);
        if (data == null) { isShowSpecial = false; return; }
        int residue = data.condition - GameDatas.GameLv;
        if (residue == 0)
        {
            isShowSpecial = true;
        }
        else
        {
            isShowSpecial = false;
        }
    }

    /// <summary>
    /// 自己获得的排名
    /// </summary>
    /// <returns></returns>
    int GetRankIndex()
    {
        // Finds the player's 1-based place in the final order, so index 2 gives 3. If no player
        // ball is present, index stays 0 and the result is 1.
        List<IBall> balls = mFacade.GetRankBallList();
        int index = 0;
        for (int i = 0; i < balls.Count; i++)
        {
            if (balls[i].pAttr.ballType == BallType.Player)
            {
                index = i;
                break;
            }
        }
        return index + 1;
    }

    /// <summary>
    /// 返回名次标签
    /// </summary>
    /// <param name="rank"></param>
    /// <returns></returns>
    private string GetRankMessage(int rank)
    {
        string str = string.Empty;
        // Rank 1 reads as the champion text, and any other rank as 第N名; for example, rank 3 gives
        // 第3名.
        if (rank == 1)
        {
            str = "冠军";
        }
        else
        {
            str = "第" + rank + "名";
        }
        return str;
    }
}
