/*
 * Runs the offline reward panel: it measures the time since the stored timestamp and turns it into
 * gold with a percentage bonus. On collect it saves the current timestamp, hides itself and opens
 * the coin animation UI with the amount.
 */
using PEUtils;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameOffLineUI : IBaseUI {
    public Text mGoldTxt;
    public GameObject mDoubleBtn;
    public GameObject mCollectBtn;

    private float mOfflineAward;
    private int mGoldCount;

    private string mTimeStampBefore;
    private string mTimeStampNow;

    /// <summary>
    /// Scales GameDatas.OfflineAward into a bonus fraction; an OfflineAward of 4 gives 0.2, a 20%
    /// bonus.
    /// </summary>
    private float mUpGold = 0.05f;

    public override void Init() {
        base.Init();
        InitData();
        mDoubleBtn.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 1.5f).SetLoops(-1, LoopType.Yoyo);
    }

    private void InitData() {
        mOfflineAward = GameDatas.OfflineAward * mUpGold;
        mTimeStampBefore = GameDatas.Timestamp;
        mTimeStampNow = GameFacade.Instance.peTimer.GetNowTime();
        // With no stored timestamp, now is used, so elapsed time and the award are zero and the
        // double button is hidden.
        if (mTimeStampBefore == string.Empty) {
            mTimeStampBefore = mTimeStampNow;
        }
        // E.g. 37.2 minutes rounds up to 38 and pays 30 base gold; with a 0.2 bonus this gives
        // (int)(30 * 1.2) = 36.
        mGoldCount = (int)(GetGoldCount() * (1 + mOfflineAward));
        mGoldTxt.text = "+" + mGoldCount;
        if (mGoldCount > 0) {
            mDoubleBtn.SetActive(true);
        }
        else {
            mDoubleBtn.SetActive(false);
        }
    }

    public override void ShowUI() {
        base.ShowUI();

    }
    public override void HideUI() {

        base.HideUI();
    }


    public void OnClickCloseBtn() {
        UIManager.Instance.HideUI(UIType.GameOffLineUI);
    }

    public void OnClickCollectBtn() {
        CollectGold();
    }

    public void OnClickDoubleCollectBtn() {
        mFacade.PlayVideoAd((bool completed) => {
            if (completed) {
                CollectDoubleGold();
            }
            else {
                CollectContinueGold();
            }
        });
    }

    private void CollectDoubleGold() {
        CollectGold(2);
    }

    private void CollectContinueGold() {
        CollectGold();
    }

    private void CollectGold(int multiple = 1) {
        int goldCount = mGoldCount * multiple;
        GameDatas.CurrentGetGoldNum = goldCount;
        // Saving now starts the next offline period from this collection.
        SaveTimeStamp();
        UIManager.Instance.HideUI(UIType.GameOffLineUI);
        if (goldCount > 0) {
            GameDatas.ClickGoldBtnPos = new Vector3(1000, 1000, 1100);
            UIManager.Instance.ShowUI(UIType.CoinAniUi);
        }

    }

    private void SaveTimeStamp() {
        mFacade.SetTimeStamp(mTimeStampNow);
    }

    private int GetGoldCount() {
        // Integer truncation rounds down to whole tens of minutes, paying one gold per minute.
        int min = (int)(GetAddMinutes() / 10);
        return min * 10;
    }

    private float GetAddMinutes() {
        DateTime oldTime = GameFacade.Instance.peTimer.TimeStampToDateTime(mTimeStampBefore);
        DateTime currentTime = GameFacade.Instance.peTimer.TimeStampToDateTime(mTimeStampNow);
        return Mathf.Ceil((float)(currentTime - oldTime).TotalMinutes);
    }

}
