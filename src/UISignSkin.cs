/*
 * Runs a seven-day sign-in dialog. Show reads the current Unix time, enables the sign button when
 * at least 8 hours have passed since the stored sign timestamp, and reloads the signed-day count,
 * wrapping it at 7. InitSkin marks the days already signed. A sign click saves the new day and
 * timestamp, then grants that day's reward, doubled when the player opted in and the video
 * completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISignSkin : IBaseUI {
    [SerializeField]
    private List<SignItem> m_SignItemList;
    [SerializeField]
    private Button m_SignBtn;
    [SerializeField]
    private Toggle m_SignToggle;
    [SerializeField]
    private Button m_CloseBtn;
    [SerializeField]
    private Transform m_SignTxt;
    [SerializeField]
    private List<string> m_SignItemTitleList;
    [SerializeField]
    private List<int> m_SignItemCountList;

    /// <summary>
    /// Decides whether a sign click plays a video. Update recomputes it every frame from
    /// GameDatas.IsShowSignVideo and the toggle value kept in m_IsShowVideo.
    /// </summary>
    private bool m_IsDouble;
    private bool m_IsShowVideo = true;
    private int m_SignDay;
    private long m_CurrentTS;
    private DateTime m_EpochTime;

    void Awake() {
        Show();
        InitSkin();
        m_SignBtn.onClick.AddListener(OnClickSign);
        m_CloseBtn.onClick.AddListener(OnClickClose);
        m_SignToggle.onValueChanged.AddListener(OnValueChangeDouble);
    }

    public override void ShowUI() {
        base.ShowUI();
        Show();
        InitSkin();
    }

    private void Show() {
        InitTime();
        // SetSignBtnActive runs before m_SignDay is reloaded below, so it tests the value left by
        // the previous Show or click (0 on the first Awake).
        SetSignBtnActive();
        m_SignDay = GameFacade.Instance.GetSignDay();
        if (m_SignDay >= 7) {
            m_SignDay = 0;
            GameFacade.Instance.SetSignDay(m_SignDay);
        } 
        if (GameDatas.IsShowSignVideo) {
            m_SignToggle.gameObject.SetActive(true);
            m_SignTxt.gameObject.SetActive(true);
            m_SignToggle.isOn = true;
            m_IsDouble = true;
        } else {
            m_SignToggle.gameObject.SetActive(false);
            m_SignTxt.gameObject.SetActive(false);
            m_IsDouble = false;
        }
        gameObject.SetActive(true);
    }

    private void Update() {
        if (GameDatas.IsShowSignVideo) {
            m_SignToggle.gameObject.SetActive(true);
            m_SignTxt.gameObject.SetActive(true);
            if (m_IsShowVideo) {
                m_IsDouble = true;
            } else {
                m_IsDouble = false;
            }
        } else {
            m_SignToggle.gameObject.SetActive(false);
            m_SignTxt.gameObject.SetActive(false);
            m_IsDouble = false;
        }
    }

    private void InitTime() {
        // m_CurrentTS is whole seconds since the Unix epoch in UTC. m_EpochTime is that epoch in
        // local time, used only as a shared base when comparing timestamps.
        TimeSpan ts = DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0);
        m_CurrentTS = Convert.ToInt64(ts.TotalSeconds);
        m_EpochTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
    }

    private void InitSkin() {
        for (int i = 0; i < m_SignItemList.Count; i++) {
            // Days with an index below m_SignDay are drawn as signed, so m_SignDay 3 marks items 0
            // to 2. The title and count lists must be at least as long as the item list.
            m_SignItemList[i].InitSign(m_SignItemTitleList[i], m_SignItemCountList[i] * GameDatas.LevelData.baseAward, i < m_SignDay);
        }
    }

    private void OnClickSign() {
        m_SignBtn.interactable = false;
        // The reward uses the just-signed day at index m_SignDay - 1. On day 2 with a count of 5
        // and baseAward 10 it is 50, or 100 after a completed video.
        m_SignDay++;
        GameFacade.Instance.SetSignDay(m_SignDay);
        GameFacade.Instance.SetSignTimeStamp(m_CurrentTS);
        if (m_SignDay <= m_SignItemList.Count) {
            m_SignItemList[m_SignDay - 1].UpdateSign(true);
        }
        int diamondCount = m_SignItemCountList[m_SignDay - 1] * GameDatas.LevelData.baseAward;
        GameDatas.ClickGoldBtnPos = m_SignItemList[m_SignDay - 1].transform.position;
        if (m_IsDouble) {
            SdkManager.Instance.PlayVideoAd((bool completed) => {
                if (completed) {
                    GameDatas.CurrentGetGoldNum = diamondCount * 2;
                }
                else {
                    GameDatas.CurrentGetGoldNum = diamondCount;
                }
                UIManager.Instance.ShowUI(UIType.CoinAniUi);
            });
        } else {
            GameDatas.CurrentGetGoldNum = diamondCount;
            UIManager.Instance.ShowUI(UIType.CoinAniUi);
        }
    }

    private void OnClickClose() {
        HideUI();
    }

    private void OnValueChangeDouble(bool isDouble) {
        m_IsShowVideo = isDouble;
    }

    private void SetSignBtnActive() {
        long lastTimeStamp = GameFacade.Instance.GetSignTimeStamp();
        if (m_SignDay == 0) {
            m_SignBtn.interactable = true;
        }
        else {
            if (lastTimeStamp == 0) {
                m_SignBtn.interactable = true;
            }
            else {
                // Both times share m_EpochTime as their base, so the difference is (m_CurrentTS -
                // lastTimeStamp) / 3600 hours. A gap of 30000 seconds gives about 8.3 hours and
                // enables the button.
                DateTime startTime = m_EpochTime.AddSeconds(m_CurrentTS);
                DateTime processTime = m_EpochTime.AddSeconds(lastTimeStamp);
                double processHours = (startTime - processTime).TotalHours;
                if (processHours >= 8) {
                    m_SignBtn.interactable = true;
                }
                else {
                    m_SignBtn.interactable = false;
                }
            } 
        }
    }
}
