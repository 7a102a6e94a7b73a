/*
 * Main menu panel that shows the level, the gold count and the shake and sound toggles. The first
 * Init stores the gold text's world position in GameDatas.GoldEndPos. Every Init refreshes the
 * texts and toggle icons, and UpdateUI keeps the gold count current.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 动作面板脚本类
/// </summary>
public class MainUI : IBaseUI
{
    public Text mLevelTxt;
    public Text mGoldCountTxt;
    public Image mShake;
    public Image mSound;
    private bool isInitList = true;

    public override void Init()
    {
        base.Init();
        FirstInit();
        InitData();
    }

    void FirstInit()
    {
        if (!isInitList) return;
        isInitList = false;
        GameDatas.GoldEndPos = mGoldCountTxt.transform.position;
    }

    void InitData()
    {
        mLevelTxt.text = GameDatas.GameLv.ToString();
        mGoldCountTxt.text = GameDatas.GoldCount.ToString();
        SetShake(GameDatas.ShakeOnOff);
        SetSound(GameDatas.MusicOnOff);
    }

    public override void ShowUI()
    {
        base.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        mGoldCountTxt.text = GameDatas.GoldCount.ToString();
    }

    public void OnClickShakeBtn()
    {
        mFacade.PlayTapSound();
        // Flips the stored 1/0 flag through the facade, then reads GameDatas back so the icon
        // follows the stored value.
        if (GameDatas.ShakeOnOff == 1)
        {
            GameFacade.Instance.SetPlayerShake(0);
        }
        else
        {
            GameFacade.Instance.SetPlayerShake(1);
        }
        SetShake(GameDatas.ShakeOnOff);
    }

    public void OnClickSoundBtn()
    {
        mFacade.PlayTapSound();
        // Same flip as the shake toggle, so the sound icon also comes from the value read back
        // from GameDatas.MusicOnOff.
        if (GameDatas.MusicOnOff == 1)
        {
            GameFacade.Instance.SetPlayerMusic(0);
        }
        else
        {
            GameFacade.Instance.SetPlayerMusic(1);
        }
        SetSound(GameDatas.MusicOnOff);
    }

    void SetShake(int index)
    {
        mShake.sprite = ResourceManager.Instance.GetShakeBg(index);
    }

    void SetSound(int index)
    {
        mSound.sprite = ResourceManager.Instance.GetSoundBg(index);
    }
}
