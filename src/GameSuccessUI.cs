/*
 * Runs the level-complete screen. Init reads the rank list and level awards, builds up to five
 * rank rows, decides whether the player advances and works out how many wins remain to the next
 * car skin. Collecting stores the player's award (twice when a rewarded video completes) and moves
 * the game on through NextGameLv. NextGameLv opens the coin animation UI unless a new skin is
 * unlocked. Ads are played from ShowUI after a delay.
 */
using PEUtils;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class GameSuccessUI : IBaseUI {
    public Text mLevelTxt;
    public Text mUnLockTxt;
    public Text mGoldTxt;
    public Text mMsgTxt;
    public GameObject mRankItem;
    public Transform mRankListPar;
    public ParticleSystem mStarParticle;
    public ParticleSystem mLightParticle;

    private int baseAward;
    private int goldAward;

    private List<IBall> mRankBallList = new List<IBall>();
    private int playerGoldCount;

    private bool isNextLevel;
    private bool isCollectGold;
    public GameObject mDoubleBtn;
    public GameObject mContinueBtn;


    /// <summary>
    /// Stays -1 when no skin data exists, so the unlock check in NextGameLv fails.
    /// </summary>
    private int residueLevel = -1;

    private bool mIsResidue;
    public override void Init() {
        base.Init();
        mDoubleBtn.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 1.5f).SetLoops(-1, LoopType.Yoyo);
        // Order matters: InitData loads the list and awards used by InitRankView, and InitRankView
        // sets isNextLevel, which InitMsgTxt reads.
        InitData();
        InitRankView();
        InitResidueLevel();
        InitMsgTxt();
        isCollectGold = true;
    }

    private void InitData() {
        mRankBallList = mFacade.GetRankBallList();
        baseAward = GameDatas.LevelData.baseAward;
        goldAward = GameDatas.LevelData.goldAward;
        mLevelTxt.text = GameDatas.GameLv.ToString();
    }

    private void InitRankView() {
        isNextLevel = false;
        // Old rows are destroyed so a rerun of Init does not stack them.
        MonoTools.DestroyGoAllChild(mRankListPar);
        for (int i = 0; i < mRankBallList.Count; i++) {
            // Only the first five places get a row and an award; the player's gold text and
            // playerGoldCount are set only when the player is among them.
            if (i < 5) {
                IBall ball = mRankBallList[i];
                int rankNum = i + 1;
                int goldCount = GameRuler.AwardRule(rankNum, ball.pAttr.goldCount, baseAward, goldAward);
                if (ball.pAttr.ballType == BallType.Player) {
                    playerGoldCount = goldCount;
                    mGoldTxt.text = playerGoldCount.ToString();
                    // Advancing needs a place at or above the level's rank; with rank 1 only first
                    // place advances.
                    if (rankNum <= GameDatas.LevelData.rank) {
                        isNextLevel = true;
                    }
                }
                SetRankItemParent(ball.pAttr.ballType, ball.name, rankNum, goldCount);
            }
        }
    }

    private void InitResidueLevel() {
        SkinData skinData = GameRuler.ResidueLevel(GameDatas.GameLv);
        if (skinData == null) {
            mUnLockTxt.text = "敬请期待新车辆";
        }
        else {
            GameDatas.LockNewSkinData = skinData;
            // E.g. a skin condition of 5 at level 3 shows 2 more wins, and 0 means this level
            // earns the car. It is computed before NextGameLv raises the level.
            residueLevel = skinData.condition - GameDatas.GameLv;
            if (residueLevel == 0) {
                mUnLockTxt.text = "恭喜获得新车";
            }
            else {
                mUnLockTxt.text = "再赢" + residueLevel + "场获得新车";
            }

        }
    }

    private void InitMsgTxt() {
        if (isNextLevel) {
            mMsgTxt.text = "解锁新的赛道";
        }
        else {
            mMsgTxt.text = "赢得冠军可解锁新赛道";
        }
    }

    public override void ShowUI() {
        base.ShowUI();
        // The panel shows at once and the ad follows 1500 ms later, once.
        GameFacade.Instance.peTimer.AddTimeTask(() => {
            PlayAd();
        }, 1500, PETimeUnit.Millisecond, 1);
       
    }

    public override void HideUI() {
        base.HideUI();

    }


    public void OnClickDoubleBtn() {
        if (isCollectGold) {
            isCollectGold = false;
            NextGameLv();
            // A completed video doubles the award; any other outcome pays the normal amount.
            mFacade.PlayVideoAd((bool completed) => {
                if (completed) {
                    CollectDoubleGold();
                }
                else {
                    CollectContinueGold();
                }
            });
        }
    }

    private void CollectDoubleGold() {
        CollectPlayerGold(2);
    }

    private void CollectContinueGold() {
        CollectPlayerGold();
    }

    public void OnClickGatherBtn() {
        if (isCollectGold) {
            isCollectGold = false;
            // Stores the amount before NextGameLv opens the coin animation UI, whose Init reads
            // GameDatas.CurrentGetGoldNum.
            CollectPlayerGold();
            NextGameLv();
        }
    }

    private void CollectPlayerGold(int multiple = 1) {

        int goldCount = playerGoldCount * multiple;
        // Only records the amount; the gold is credited at the end of the coin animation.
        GameDatas.CurrentGetGoldNum = goldCount;

    }

    private void NextGameLv() {
        mFacade.Log("通关-收集");
        mFacade.PlayTapSound();
        mIsResidue = false;
        if (isNextLevel) {
            mFacade.UMWinLv(GameDatas.GameLv);
            mFacade.AddGameLv();
            // On a win the speed-up time grows by one, and the one-shot flag is armed with both
            // video counts at 0. The fail screen or a later non-advancing result consumes the flag
            // and sets the counts to 1.
            mFacade.SetCurrentSpeedUpTime(mFacade.GetCurrentSpeedUpTime() + 1);
            GameDatas.IsUpVideoTimesOnly = true;
            GameDatas.SpeedVideoAdTimes = 0;
            GameDatas.SpeedUpVideoAdTimes = 0;
        }
        else {
            mFacade.UMFailedLv(GameDatas.GameLv);
            if (GameDatas.IsUpVideoTimesOnly) {
                GameDatas.IsUpVideoTimesOnly = false;
                GameDatas.SpeedVideoAdTimes = 1;
                GameDatas.SpeedUpVideoAdTimes = 1;
            }
        }
        mFacade.RecycleAllBall();
        mFacade.ResetGame();

        // When this win reaches the skin's condition, the skin is unlocked and the coin animation
        // is skipped.
        if (isNextLevel && residueLevel == 0) {
            mFacade.LockNewSkin();
            mIsResidue = true;
        }
        if (!mIsResidue) {
            GameDatas.ClickGoldBtnPos = new Vector3(1000, 1000, 1100);
            UIManager.Instance.ShowUI(UIType.CoinAniUi);
        }
        mStarParticle.Stop();
        mLightParticle.Stop();
    }

    private void SetRankItemParent(BallType type, string name, int rank, int goldCount) {
        GameObject item = Instantiate(mRankItem);
        SetItemBg(MonoTools.FindGoByParent(item, "ItemBg"), rank, type);
        SetItemCrown(MonoTools.FindGoByParent(item, "Crown"), rank);
        SetItemName(MonoTools.FindGoByParent(item, "NameTxt"), name, type);
        SetItemGold(MonoTools.FindGoByParent(item, "GoldTxt"), goldCount, type);
        SetItemExtra(MonoTools.FindGoByParent(item, "ExtraImg"), rank);

        // worldPositionStays false keeps the prefab's local layout, and zero offsets make the
        // row's edges match its anchors.
        item.transform.SetParent(mRankListPar, false);
        item.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        item.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
    }

    private void SetItemBg(GameObject bg, int rank, BallType type) {
        if (type == BallType.Player) {
            bg.GetComponent<Image>().sprite = ResourceManager.Instance.GetRankMyItem(rank);
        }
        else {
            bg.GetComponent<Image>().sprite = ResourceManager.Instance.GetRankAiItem(rank);
        }
    }

    private void SetItemCrown(GameObject crown, int rank) {
        if (rank == 1) {
            crown.SetActive(true);
        }
        else {
            crown.SetActive(false);
        }
    }

    private void SetItemName(GameObject nameTxt, string name, BallType type) {
        // The player's name and gold are shown in purple, other racers' in white.
        if (type == BallType.Player) {
            nameTxt.GetComponent<Text>().text = ColorTools.SetMsgColor(Colors.purple, name);
        }
        else {
            nameTxt.GetComponent<Text>().text = ColorTools.SetMsgColor(Colors.white, name);
        }
    }

    private void SetItemGold(GameObject goldTxt, int goldCount, BallType type) {
        if (type == BallType.Player) {
            goldTxt.GetComponent<Text>().text = ColorTools.SetMsgColor(Colors.purple, goldCount.ToString());
        }
        else {
            goldTxt.GetComponent<Text>().text = ColorTools.SetMsgColor(Colors.white, goldCount.ToString());
        }
    }

    private void SetItemExtra(GameObject extra, int rank) {
        Image extraImg = extra.GetComponent<Image>();
        // Ranks 1 to 3 get an extra image chosen by rank; lower rows hide it.
        if (rank < 4) {
            extra.SetActive(true);
            extraImg.sprite = ResourceManager.Instance.GetRankItemExtra(rank);

        }
        else {
            extra.SetActive(false);
        }
    }

    private void PlayAd() {
        // Same choice as the fail screen: the full-screen ad plays only for the matching channel
        // when full-screen views are below their maximum and consecutive unwatched videos have
        // reached theirs.
        if (GameDatas.ChannelStr == "kuaixiao") {
            if (GameDatas.LookFullScreenAdTimes >= GameDatas.FullScreenAdTimes_MAX) {
                GameFacade.Instance.PlayInteractionAd();
            }
            else if (GameDatas.ContinuousNotLookVideoAdTimes >= GameDatas.ContinuousNotLookVideoAdTimes_MAX) {
                GameFacade.Instance.PlayFullScreenAd();
            }
            else {
                GameFacade.Instance.PlayInteractionAd();
            }
        }
        else {
            GameFacade.Instance.PlayInteractionAd();
        }

    }
}
