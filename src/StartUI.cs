/*
 * Drives the start screen, which has three upgrade rows (speed, speed-up and offline award) and a
 * name field. Init and UpdateUI both call UpdateInfo, which reads levels and gold from GameDatas.
 * For each row it decides whether the next level is paid in gold, paid by a video ad, or blocked.
 * Clicks spend gold or play an ad through GameFacade, and the displayed state is rebuilt only when
 * UpdateInfo runs again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

class StartUI : IBaseUI {
  public Button mSpeedBtn;
  public Text mSpeedTxt;
  public Text mSpeedGoldTxt;
  public GameObject mSpeedGoldPar;
  public GameObject mSpeedVideo;
  public Button mSpeedUpBtn;
  public Text mSpeedUpTxt;
  public Text mSpeedUpGoldTxt;
  public GameObject mSpeedUpGoldPar;
  public GameObject mSpeedUpVideo;
  public Button mOfflineAwardBtn;
  public Text mOfflineAwardTxt;
  public Text mOfflineAwardGoldTxt;
  public InputField mInput;
  public Text mNameTxt;
  public AudioClip mLevelUpClip;

  private int mSpeedTime;
  private int mSpeedUpTime;
  private int mOffLineAwardTime;

  /// <summary>
  /// Gold price of the next level for each row, (level + 1) * 100. The click handlers reuse these
  /// cached values.
  /// </summary>
  private int mSpeedNextGold;
  private int mSpeedUpNextGold;
  private int mOffLineAwardNextGold;

  /// <summary>
  /// True when the next level of that row is unlocked by watching a video instead of paying gold.
  /// </summary>
  private bool mIsSpeedVideo;
  private bool mIsSpeedUpVideo;

  public override void Init() {
    base.Init();
    mNameTxt.text = "大神留名吧";
    UpdateInfo();

    SdkManager.Instance.RemoveBannerAd();
  }

  public override void ShowUI() {
    base.ShowUI();
  }

  public override void HideUI() {
    base.HideUI();
  }

  public override void UpdateUI() {
    base.UpdateUI();
    UpdateInfo();
  }

  private void UpdateInfo() {
    UpdateSpeedInfo();
    UpdateSpeedUpInfo();
    UpdateOfflineAwardInfo();
  }

  /// <summary>
  /// Level n shows as n*5 percent and costs (n+1)*100 gold, so level 3 reads 15% and costs 400. The
  /// gold label and the video icon are both hidden first so that only the branch below turns one
  /// back on.
  /// </summary>
  private void UpdateSpeedInfo() {
    mSpeedTime = GameDatas.Speed;
    mSpeedNextGold = (mSpeedTime + 1) * 100;
    mSpeedTxt.text = (mSpeedTime * 5) + "%";
    mSpeedGoldTxt.text = mSpeedNextGold.ToString();

    mSpeedGoldPar.SetActive(false);
    mSpeedVideo.SetActive(false);

    // When gold is short, a remaining video offer keeps the button usable in video mode. Without
    // one, the row shows its price and the button is disabled.
    if (GameDatas.GoldCount < mSpeedNextGold) {
      if (GameDatas.SpeedVideoAdTimes > 0) {
        mIsSpeedVideo = true;
        mSpeedVideo.SetActive(true);
        mSpeedBtn.interactable = true;
      } else {
        mSpeedGoldPar.SetActive(true);
        mSpeedBtn.interactable = false;
      }
    } else {
      mIsSpeedVideo = false;
      mSpeedGoldPar.SetActive(true);
      mSpeedBtn.interactable = true;
    }
  }

  /// <summary>
  /// Same rules as UpdateSpeedInfo, driven by the speed-up level and its own video ad counter.
  /// </summary>
  private void UpdateSpeedUpInfo() {
    mSpeedUpTime = GameDatas.SpeedUp;
    mSpeedUpNextGold = (mSpeedUpTime + 1) * 100;
    mSpeedUpTxt.text = (mSpeedUpTime * 5) + "%";
    mSpeedUpGoldTxt.text = mSpeedUpNextGold.ToString();

    mSpeedUpGoldPar.SetActive(false);
    mSpeedUpVideo.SetActive(false);

    if (GameDatas.GoldCount < mSpeedUpNextGold) {
      if (GameDatas.SpeedUpVideoAdTimes > 0) {
        mIsSpeedUpVideo = true;
        mSpeedUpVideo.SetActive(true);
        mSpeedUpBtn.interactable = true;
      } else {
        mSpeedUpGoldPar.SetActive(true);
        mSpeedUpBtn.interactable = false;
      }
    } else {
      mIsSpeedUpVideo = false;
      mSpeedUpGoldPar.SetActive(true);
      mSpeedUpBtn.interactable = true;
    }
  }

  /// <summary>
  /// Offline award has no video path: the button is enabled only when gold covers (level + 1) *
  /// 100.
  /// </summary>
  private void UpdateOfflineAwardInfo() {
    mOffLineAwardTime = GameDatas.OfflineAward;
    mOffLineAwardNextGold = (mOffLineAwardTime + 1) * 100;
    mOfflineAwardTxt.text = (mOffLineAwardTime * 5) + "%";
    mOfflineAwardGoldTxt.text = mOffLineAwardNextGold.ToString();

    if (GameDatas.GoldCount < mOffLineAwardNextGold) {
      mOfflineAwardBtn.interactable = false;
    } else {
      mOfflineAwardBtn.interactable = true;
    }
  }

  /// <summary>
  /// Each sensitive word found in the input is replaced by one asterisk per character, so a
  /// two-character word becomes two asterisks. The text is re-read on every pass so earlier
  /// replacements carry over.
  /// </summary>
  public void OnValueChangeKeyName(string name) {
    foreach (string str in GameFacade.Instance.sensitiveArr) {
      string value = mInput.text;
      // The empty-entry guard matters because Contains of an empty string is true and
      // string.Replace throws on an empty search value.
      if (value.Contains(str) && !str.Equals(string.Empty)) { 
        Debug.Log("包含敏感词汇:" + str + ",需要进行替换");
        int arrLength = str.Length;
        string arrStr = string.Empty;
        for (int i = 0; i < arrLength; i++) {
          arrStr += "*";
        }
        Debug.Log(value.Replace(str, arrStr));
        value = value.Replace(str, arrStr);
        mInput.text = value;
      }
    }
  }

  /// <summary>
  /// Masks the finished text the same way, then passes it to SetPlayerName. Nothing is stored while
  /// the name label is empty.
  /// </summary>
  public void OnEndEditKeyName(string name) {
    if (mNameTxt.text == string.Empty) return;

    string value = mInput.text;
    foreach (string str in GameFacade.Instance.sensitiveArr) {
      if (value.Contains(str) && !str.Equals(string.Empty)) {
        Debug.Log("包含敏感词汇:" + str + ",需要进行替换");
        int arrLength = str.Length;
        string arrStr = string.Empty;
        for (int i = 0; i < arrLength; i++) {
          arrStr += "*";
        }
        Debug.Log(value.Replace(str, arrStr));
        value = value.Replace(str, arrStr);
        mInput.text = value;
      }
    }

    GameFacade.Instance.SetPlayerName(value);
  }

  public void OnClickStartGameBtn() {
    GameFacade.Instance.PlayTapSound();
    GameFacade.Instance.StartGame();
  }

  public void OnClickGiftBtn() {
    UIManager.Instance.ShowUI(UIType.GameOffLineUI);
  }

  public void OnClickSelectSkinBtn() {
    GameFacade.Instance.PlayTapSound();
    UIManager.Instance.HideUI(UIType.StartUI);
    UIManager.Instance.ShowUI(UIType.SelectSkinUI);
    GameFacade.Instance.SetPlayerShow(false);
  }

  /// <summary>
  /// Video mode upgrades only if the ad completes. Gold mode deducts the cached price and upgrades
  /// at once.
  /// </summary>
  public void OnClickSpeedUpBtn() {
    BtnClickAudio();
    if (mIsSpeedUpVideo) {
      SpeedUpUseVideo();
    } else {
      SpeedUpUseGold();
      AddSpeedUpTimes();
    }
  }

  public void OnClickTurntableBtn() {
    UIManager.Instance.ShowUI(UIType.GameTurntableUI);
  }

  public void OnClickSignBtn() {
    UIManager.Instance.ShowUI(UIType.GameSignUI);
  }

  private void SpeedUpUseGold() {
    GameFacade.Instance.AddGoldCount(-mSpeedUpNextGold);
  }

  private void SpeedUpUseVideo() {
    // The video offer is set to 0 before the ad plays, so an unfinished ad still uses it up.
    GameDatas.SpeedUpVideoAdTimes = 0;
    GameFacade.Instance.PlayVideoAd((bool completed) => {
      if (completed) {
        AddSpeedUpTimes();
      }
    });
  }

  private void AddSpeedUpTimes() {
    GameFacade.Instance.AddGameSpeedUpTime();
  }

  public void OnClickSpeedBtn() {
    BtnClickAudio();
    if (mIsSpeedVideo) {
      SpeedUseVideo();
    } else {
      SpeedUseGold();
      AddSpeedTimes();
    }
  }

  private void SpeedUseGold() {
    GameFacade.Instance.AddGoldCount(-mSpeedNextGold);
  }

  private void SpeedUseVideo() {
    GameDatas.SpeedVideoAdTimes = 0;
    GameFacade.Instance.PlayVideoAd((bool completed) => {
      if (completed) {
        AddSpeedTimes();
      }
    });
  }

  /// <summary>
  /// A speed upgrade calls SetCurrentSpeedUpTimes and SetCurrentSpeedUpTime(0) on GameFacade before
  /// raising the speed level.
  /// </summary>
  private void AddSpeedTimes() {
    GameFacade.Instance.SetCurrentSpeedUpTimes();
    GameFacade.Instance.SetCurrentSpeedUpTime(0);
    GameFacade.Instance.AddGameSpeedTime();
  }

  /// <summary>
  /// Gold is checked again against the cached price. The level is raised before the price is
  /// deducted.
  /// </summary>
  public void OnClickOfflineAwardBtn() {
    BtnClickAudio();
    if (GameDatas.GoldCount < mOffLineAwardNextGold) { 
      print("金币不足 请充钱");
      return;
    } 

    GameFacade.Instance.AddGameOffLineAwardTime();
    GameFacade.Instance.AddGoldCount(-mOffLineAwardNextGold);
  }

  private void BtnClickAudio() {
    SoundHelper.Instance.PlaySound(ResName.levelUpBtnMusic, 3, GameDatas.MusicOnOff);
  }
}
