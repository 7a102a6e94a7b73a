/*
 * Skin selection panel that rebuilds its scroll list each time it is shown. ShowUI clears Content
 * and first unlocks any ad-type skin whose condition the player's video count has reached. It then
 * adds one item per skinLockDict entry, resets the detail area to the unlocked layout and asks the
 * scroll view to centre. The BallSkinSelect listener, registered only once, switches the detail
 * area between that layout and the level or ad requirement of the facade's current selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选择小球界面
/// </summary>
class SelectSkinUI : IBaseUI
{
    public GameObject mBallSelect;
    public RectTransform Content;
    public GameObject mBookBg;
    public GameObject mSelectBg;
    public Text mBookTxt;
    public GameObject mLookVideoTran;
    public Text mResidueTxt;
    public GameObject mSelectSKinTran;
    public GameObject mLock;

    private Dictionary<int, SkinData> skinDict;
    private bool isInitList = true;

    public override void Init()
    {
        base.Init();
        FirstInit();
    }

    void FirstInit()
    {
        if (!isInitList) return;
        isInitList = false;
        skinDict = GameFacade.Instance.skinDict;
        InitEvent();
    }

    void InitEvent()
    {
        EventCenter.AddListener(EventType.BallSkinSelect, UpdateSelectBallSkin);
    }



    public override void ShowUI()
    {
        MonoTools.DestroyGoAllChild(Content);
        // Runs before InitSkinList so that skins unlocked here already appear in full colour.
        InitVideoSkin();
        InitSkinList();
        BeRelieveLock();
        base.ShowUI();
        EventCenter.Broadcast(EventType.InitSkinScrollRectCenter);
        SdkManager.Instance.PlayBannerAd();
    }

    public override void HideUI()
    {
        base.HideUI();
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
    }

    /// <summary>
    /// 当玩家观看广告次数达到condition条件时 解锁皮肤
    /// </summary>
    void InitVideoSkin()
    {
        foreach (var item in GameFacade.Instance.skinDict)
        {
            SkinData data = item.Value;
            // lockType 1 marks an ad unlock; skins that are already unlocked are skipped so they
            // are not equipped and saved again.
            if (data.lockType == 1 && GameDatas.LookVideoAdTimes >= data.condition && !IsUnlocked(data.skinId))
            {
                SkinLockData skinLockData = new SkinLockData();
                skinLockData.skinId = data.skinId;
                skinLockData.isLock = 1;
                GameFacade.Instance.SetPlayerSkin(data.skinId);
                GameFacade.Instance.SaveSkinLockData(skinLockData);
            }
        }
    }

    /// <summary>
    /// 小球皮肤状态
    /// </summary>
    void InitSkinList()
    {
        foreach (var item in GameFacade.Instance.skinLockDict)
        {

            SkinLockData skinData = item.Value;
            // Entries whose isLock is neither 0 nor 1 get no list item.
            if (skinData.isLock == 0)
            {
                SetBallSkinData(skinData.skinId, false);
            }
            else if (skinData.isLock == 1)
            {
                SetBallSkinData(skinData.skinId, true);
            }
        }
    }

    /// <summary>
    /// 点击选择按钮
    /// </summary>
    public void OnClickSelectBtn()
    {
        mFacade.PlayTapSound();
        ClosePage();
        // The skin is equipped after the panel closes, using GameDatas.CurrentSelectBallSkinIndex.
        GameFacade.Instance.SetPlayerSkin(GameDatas.CurrentSelectBallSkinIndex);
    }

    public void OnClickCloseBtn()
    {
        mFacade.PlayOffSound();
        ClosePage();
    }

    /// <summary>
    /// 解锁按钮
    /// </summary>
    public void OnClickResidueBtn()
    {
        mUI.HideUI(UIType.SelectSkinUI);
        mUI.ShowUI(UIType.StartUI);
        // The panel is left before the ad plays, and UpdateSelectBallSkin runs only if the
        // callback reports completion.
        mFacade.PlayVideoAd((bool completed) =>
        {
            if (completed) 
            {
                UpdateSelectBallSkin();
            }
        });
    }

    private void ClosePage()
    {
        mUI.HideUI(UIType.SelectSkinUI);
        mUI.ShowUI(UIType.StartUI);
        mFacade.SetPlayerShow(true);
    }

    public void UpdateSelectBallSkin()
    {
        UpdateViewInfo(mFacade.GetCurrentSelectBallSkinIndex());
    }

    /// <summary>
    /// 滑动列表添加小球信息
    /// </summary>
    private void SetBallSkinData(int skinId, bool isLock)
    {
        GameObject go = Instantiate(mBallSelect);
        RawImage BallSkinImg = MonoTools.FindGoByParent(go, "BallSkinImg").GetComponent<RawImage>();
        BallSkinImg.texture = ResourceManager.Instance.GetBallSelectSkinTexture(skinId);
        // The flag is true for unlocked skins, which are drawn unchanged; locked ones are tinted
        // dark grey.
        BallSkinImg.color = isLock ? Color.white : new Color(0.21960784f, 0.21960784f, 0.21960784f);
        // Passing false keeps the prefab's local layout, and zero offsets stretch the item to fill
        // its anchors.
        go.transform.SetParent(Content,false);
        go.GetComponent<RectTransform>().offsetMax = new Vector2(0f, 0f);
        go.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
    }

    private void UpdateViewInfo(int skinId)
    {
        if (IsUnlocked(skinId))
        {
            BeRelieveLock();
        }
        else
        {
            BeUnLock(skinId);
        }
    }

    /// <summary>
    /// 玩家是否解锁
    /// </summary>
    /// <param name="skinId"></param>
    /// <returns></returns>
    bool IsUnlocked(int skinId)
    {
        Dictionary<int, SkinLockData> skinLockDict = GameFacade.Instance.skinLockDict;
        // A skin missing from the lock table logs an error and counts as locked; any isLock other
        // than 0 counts as unlocked.
        if (!skinLockDict.ContainsKey(skinId))
        {
            Debug.LogError("皮肤解锁表不存在此skinId: " + skinId);
            return false;
        }

        SkinLockData data = skinLockDict[skinId];
        if (data.isLock == 0)
        {
            return false;
        }
        return true;
    }

    private void BeRelieveLock()
    {
        mBookBg.SetActive(false);
        mSelectBg.SetActive(true);
        mLookVideoTran.SetActive(false);
        mLock.SetActive(false);
        mSelectSKinTran.SetActive(true);
    }

    private void BeUnLock(int skinId)
    {
        mBookBg.SetActive(true);
        mLock.SetActive(true);
        mSelectSKinTran.SetActive(false);
        // The lock visuals are already switched on when a missing skinId returns early.
        if (!skinDict.ContainsKey(skinId))
        {
            Debug.LogError("皮肤表不存在此skinId： " + skinId);
            return;
        }

        // Any lockType other than 0 or 1 leaves mSelectBg and mLookVideoTran as they were.
        SkinData data = skinDict[skinId];
        //解锁条件：关卡0、广告1
        if (data.lockType == 0)
        {
            BeUnLockLevel(data);
        }
        else if (data.lockType == 1)
        {
            BeUnLockAD(data);
        }
    }

    private void BeUnLockLevel(SkinData data)
    {
        // Level locks hide the select background and the video button, so only the requirement
        // text is shown.
        mSelectBg.SetActive(false);
        mLookVideoTran.SetActive(false);
        mBookTxt.text = "到达第 <b>" + data.condition + "</b> 关";
    }

    private void BeUnLockAD(SkinData data)
    {
        mSelectBg.SetActive(true);
        // Ad locks keep the select background and show the video button, with both texts built
        // from data.condition.
        mLookVideoTran.SetActive(true);
        mResidueTxt.text = "<b>" + data.condition + "</b> 剩余";
        mBookTxt.text = "观看 <b>" + data.condition + "</b> 个广告";
    }
}
