/*
 * Runs the level-failed screen: Init computes and shows the player's gold award and the level, and
 * consumes a one-shot flag that restores the speed-up video counts. Either button resets the game
 * and stores the amount in GameDatas for the coin animation UI. The double button pays twice only
 * when the rewarded video completes.
 */
using PEUtils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

class GameFailUI : IBaseUI {
    public Text mGoldTxt;
    public Text mUnLockTxt;
    public Text mGameLvTxt;
    public GameObject mDoubleBtn;
    public GameObject mContinueBtn;

    private int playerGoldCount;
    /// <summary>
    /// Set in Init and cleared on the first press, so further taps on either button do nothing.
    /// </summary>
    private bool isCollectGold;

    public override void Init() {
        base.Init();
        mDoubleBtn.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 1.5f).SetLoops(-1, LoopType.Yoyo);
        InitPlayerAward();
        InitSpeedUpVideoTimes();
        isCollectGold = true;
    }

    private void InitPlayerAward() {
        int goldAward = GameDatas.LevelData.goldAward;
        IBall playerBall = mFacade.playerBall;
        // Passes rank 10 and a base award of 0, where the success screen passes the real rank and
        // base award.
        playerGoldCount = GameRuler.AwardRule(10, playerBall.pAttr.goldCount, 0, goldAward);
        mGoldTxt.text = "+" + playerGoldCount;
        mGameLvTxt.text = GameDatas.GameLv.ToString();
        if (playerGoldCount > 0) {
            mDoubleBtn.SetActive(true);
        }
        else {
            mDoubleBtn.SetActive(false);
        }
    }

    private void InitSpeedUpVideoTimes() {
        // Set by the success screen on a win; the first fail afterwards sets both video counts to
        // 1 and clears it.
        if (GameDatas.IsUpVideoTimesOnly) {
            print("添加SpeedVideoAdTimes次数");
            GameDatas.IsUpVideoTimesOnly = false;
            GameDatas.SpeedVideoAdTimes = 1;
            GameDatas.SpeedUpVideoAdTimes = 1;
        }
    }

    public override void ShowUI() {
        GameFacade.Instance.peTimer.AddTimeTask(() => {
            base.ShowUI();//1秒后再显示，否则广告显示不出来。
        }, 1000, PETimeUnit.Millisecond, 1);


    }

    public override void HideUI() {
        base.HideUI();
    }

    public void OnClickContinueBtn() {
        if (isCollectGold) {
            isCollectGold = false;
            NextGameLv();
            CollectPlayerGold();
            PlayAd();
        }
    }

    public void OnClickDoubleBtn() {
        if (isCollectGold) {
            isCollectGold = false;
            NextGameLv();
            // A completed video doubles the award; any other outcome still pays the normal amount.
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

    private void CollectPlayerGold(int multiple = 1) {
        // E.g. an award of 15 doubled gives 30; an amount of 0 skips the coin animation.
        int goldCount = playerGoldCount * multiple;
        GameDatas.CurrentGetGoldNum = goldCount;
        if (goldCount > 0) {
            GameDatas.ClickGoldBtnPos = new Vector3(1000, 1000, 1100);
            UIManager.Instance.ShowUI(UIType.CoinAniUi);
        }
    }

    private void NextGameLv() {
        mFacade.Log("失败—收集");
        mFacade.PlayTapSound();
        mFacade.RecycleAllBall();
        mFacade.ResetGame();
    }

    private void PlayAd() {
        if (GameDatas.ChannelStr == "kuaixiao") {
            // The full-screen ad plays only for the matching channel when full-screen views are
            // below their maximum and consecutive unwatched videos have reached theirs; every
            // other case plays the interaction ad.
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
