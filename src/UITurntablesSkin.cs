/*
 * Runs a prize wheel. Awake builds one slot per configured diamond entry. Each Show resets the
 * pointer and reloads the spin count, which returns to 0 once 8 hours have passed since the stored
 * spin timestamp. A spin picks a prize Id from the probability table for its place in a five-spin
 * cycle and turns the slot's Order into a pointer angle. After the tween it saves the count and
 * timestamp and hands the reward to the coin animation.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITurntablesSkin : IBaseUI
{
    [SerializeField]
    private Transform m_Container;

    [SerializeField]
    private Button m_StartBtn;
    [SerializeField]
    private Button m_CloseBtn;
    [SerializeField]
    private Transform m_PointTo;
    [SerializeField]
    private Transform m_PointToTxt;
    [SerializeField]
    private Transform m_PointToVideo;
    [SerializeField]
    private Transform m_ItemPrefab;
    [SerializeField]
    private TurntableConfig m_Config;

    private List<TurntableConfig.Probability> m_ProbabilityList;
    private List<TurntableConfig.DiamondClass> diamondList;
    private List<TurntableItem> m_ItemList = new List<TurntableItem>();

    private long m_CurrentTS;

    private DateTime m_EpochTime;

    /// <summary>
    /// Spins in the current window, cycling 1 to 5. m_Diamond holds the raw amount of the prize
    /// last found by GetTurntableOrderById.
    /// </summary>
    private int m_Count;
    private int m_Diamond;
    private bool m_IsShowVideo = true;
    private bool m_IsPlayVideo = true;

    private void Awake()
    {
        m_ProbabilityList = m_Config.m_ProbabilityList;
        InitUI();
        m_StartBtn.onClick.AddListener(OnClickLottery);
        m_CloseBtn.onClick.AddListener(OnClickClose);
    }

    public override void ShowUI()
    {
        base.ShowUI();
        Show();
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            // Labels are rebuilt on each ShowUI so they follow the current baseAward. This expects
            // m_ItemList and diamondList to have equal length.
            m_ItemList[i].Init(i + 1,diamondList[i].Diamond * GameDatas.LevelData.baseAward);
        }
    }

    public void Show()
    {
        m_PointTo.eulerAngles = Vector3.zero;
        InitTime();
        
        InitTurntableCount();
        gameObject.SetActive(true);
    }

    private void InitTime()
    {
        TimeSpan ts =  DateTime.UtcNow - new System.DateTime(1970,1,1,0,0,0);
        m_CurrentTS = Convert.ToInt64(ts.TotalSeconds);
        m_EpochTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
    }

    private void InitUI()
    {
        InitTurntable();
        Show();
        SetUISkin();
    }

    private void Update()
    {
        // Runs every frame so the free or video marker follows GameDatas.IsShowTurntableVideo.
        SetUISkin();
    }

    private void InitTurntable()
    {
        diamondList = m_Config.m_DiamondList;
        for (int i = 0; i < diamondList.Count; i++)
        {
            // Each Order step is -45 degrees, so Order 3 sits at -90 degrees around the container.
            float rotationZ = -45 * (diamondList[i].Order - 1);
            Transform item = Instantiate(m_ItemPrefab, m_Container);
            item.rotation = Quaternion.Euler(0, 0, rotationZ);
            item.gameObject.SetActive(true);
            item.GetComponent<TurntableItem>().Init(i+1, diamondList[i].Diamond* GameDatas.LevelData.baseAward);
            m_ItemList.Add(item.GetComponent<TurntableItem>());
        }
    }

    private void OnClickLottery()
    {
        if (m_IsPlayVideo) {
            SdkManager.Instance.PlayVideoAd((bool completed) => {
                if (completed) {
                    LaunchLottery();
                }
            });
        } else {
            LaunchLottery();
        }
    }

    private void LaunchLottery() {
        m_StartBtn.interactable = false;
        m_CloseBtn.interactable = false;
        int turnTableId = GetTurnTableIdByProbability();
        int turnTableOrder = GetTurntableOrderById(turnTableId);
        // Order 3 gives -90 plus jitter from -10 to 9, because integer Random.Range excludes its
        // upper bound. Ten extra full turns make the pointer spin for 2 seconds before stopping
        // there.
        float rotationZ = (turnTableOrder - 1) * -45 + UnityEngine.Random.Range(-10, 10);
        m_PointTo.DORotate(new Vector3(0, 0, rotationZ + 360 * 10), 2, RotateMode.FastBeyond360).SetEase(Ease.InOutSine).OnComplete(() => {
            m_StartBtn.interactable = true;
            m_CloseBtn.interactable = true;
            // Count and timestamp are saved only after the spin ends, so the 8-hour window is
            // measured from the last spin.
            GameFacade.Instance.SetTurntableCount(m_Count);
            GameFacade.Instance.SetTurntableTimeStamp(m_CurrentTS);
            SetUISkin();
            GameDatas.CurrentGetGoldNum = m_Diamond * GameDatas.LevelData.baseAward;
            GameDatas.ClickGoldBtnPos = new Vector3(1000, 1000, 1100);
            UIManager.Instance.ShowUI(UIType.CoinAniUi);
        });
    }

    private int GetTurnTableIdByProbability()
    {
        // Rolls 1 to 100 and walks the cumulative ranges. With weights 30, 0, 50, 20, a roll of 65
        // misses 1–30, skips the zero entry and lands in 31–80, so the third Id is returned. If no
        // range matches, it returns 0.
        int randomProbability = UnityEngine.Random.Range(1,101);
        m_Count++;
        // The spin number wraps after 5, so the config must hold at least five tables.
        if (m_Count>5)
        {
            m_Count = 1;
        }
        TurntableConfig.Probability probability = m_ProbabilityList[m_Count-1];
        List<TurntableConfig.ProbabilityItem> probabilityList = probability.ProbabilityList;
        int sumProbability = 0;
        for (int i = 0; i < probabilityList.Count; i++)
        {
            TurntableConfig.ProbabilityItem probabilityItem = probabilityList[i];
            if (probabilityItem.Probability != 0)
            {
                if(randomProbability > sumProbability && randomProbability <= (sumProbability + probabilityItem.Probability))
                {
                    return probabilityItem.Id;
                }
            }
            else
            {
                continue;
            }
            sumProbability += probabilityItem.Probability;
        }
        return 0;
    }

    private int GetTurntableOrderById(int id)
    {
        int order = 0;
        for(int i = 0; i < diamondList.Count; i++)
        {
            if (diamondList[i].Id == id)
            {
                order = diamondList[i].Order;
                m_Diamond = diamondList[i].Diamond;
                return order;
            }
        }
        // An unknown Id falls back to Order 1 and leaves m_Diamond unchanged.
        return 1;
    }

    private void SetUISkin()
    {
        m_PointToTxt.gameObject.SetActive(false);
        m_PointToVideo.gameObject.SetActive(false);
        // After any spin in the window the next one needs a video, and
        // GameDatas.IsShowTurntableVideo picks which marker is shown. With no spins yet, the spin
        // is free.
        if (m_Count >= 1)
        {
            m_IsPlayVideo = true;
            if (GameDatas.IsShowTurntableVideo)
            {
                m_PointToTxt.gameObject.SetActive(true);
            }
            else
            {
                m_PointToVideo.gameObject.SetActive(true);
            }
        }
        else
        {
            m_IsPlayVideo = false;
            m_PointToTxt.gameObject.SetActive(true);
        }
    }

    private void InitTurntableCount()
    {
        long lastTimeStamp = GameFacade.Instance.GetTurntableTimeStamp();
        if (lastTimeStamp == 0)
        {
            m_Count = 0;
        }
        else
        {
            DateTime startTime = m_EpochTime.AddSeconds(m_CurrentTS);
            DateTime processTime = m_EpochTime.AddSeconds(lastTimeStamp);
            // Both times share m_EpochTime as their base, so the gap is (m_CurrentTS -
            // lastTimeStamp) / 3600 hours. A gap of 8 hours or more, or no stored stamp, restarts
            // the count at 0.
            double processHours = (startTime - processTime).TotalHours;
            if (processHours >= 8)
            {
                m_Count = 0;
            }
            else
            {
                m_Count = GameFacade.Instance.GetTurntableCount();
            }
        }
    }

    private void OnClickClose()
    {
        HideUI();
    }
}
