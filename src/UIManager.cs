/*
 * Keeps a table from each UIType to its page object, asks every active page to refresh each frame,
 * and passes show and hide requests to the page's IBaseUI component. Every page field must be
 * assigned and carry an IBaseUI component, since Update and the show and hide calls use it without
 * a check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject mMainUIPage;                  //主菜单界面                                          
    public GameObject mStartUIPage;                 //开始界面
    public GameObject mSelectSkinUIPage;            //皮肤选择界面
    public GameObject mGameUIPage;                  //游戏界面
    public GameObject mGameFailUIPage;              //游戏失败界面
    public GameObject mGameSuccessUIPage;           //游戏胜利界面
    public GameObject mLockNewSkinUIPage;           //解锁新皮肤界面
    public GameObject mGuideUIPage;                 //游戏指引界面
    public GameObject mGameOffLineUIPage;           //游戏离线界面
    public GameObject mGameTurntableUIPage;         //游戏转盘界面
    public GameObject mGameSignUIPage;              //游戏签到界面
    public GameObject CoinAniPage;                  //金币界面


    private Dictionary<UIType, GameObject> UIDict = new Dictionary<UIType, GameObject>();      //存储所有子界面

    private static UIManager _instance = null;//单例对象
    public UIManager()
    { }
    private void Awake()
    {
        // Each waking instance replaces the shared one, so Instance returns the last one to wake.
        _instance = this;
        Init();

    }
    public static UIManager Instance
    {
        get
        {
            return _instance;
        }
    }
    //初始化集合
    private void Init()
    {
        // Dictionary.Add throws on a repeated key, so Init must run only once per component, as
        // Awake does.
        UIDict.Add(UIType.MainUI, mMainUIPage);
        UIDict.Add(UIType.StartUI, mStartUIPage);
        UIDict.Add(UIType.SelectSkinUI, mSelectSkinUIPage);
        UIDict.Add(UIType.GameUI, mGameUIPage);
        UIDict.Add(UIType.GameFailUI, mGameFailUIPage);
        UIDict.Add(UIType.GameSuccessUI, mGameSuccessUIPage);
        UIDict.Add(UIType.LockNewSkinUI, mLockNewSkinUIPage);
        UIDict.Add(UIType.GuideUI, mGuideUIPage);
        UIDict.Add(UIType.GameOffLineUI, mGameOffLineUIPage);
        UIDict.Add(UIType.GameTurntableUI, mGameTurntableUIPage);
        UIDict.Add(UIType.GameSignUI, mGameSignUIPage);
        UIDict.Add(UIType.CoinAniUi, CoinAniPage);
    }

    private void Update()
    {
        //遍历
        foreach (GameObject item in UIDict.Values)//每帧遍历，找到每个UI界面，并调用其UpdateUI方法
        {
            // Only active pages refresh; a hidden page is skipped until it is active again.
            if (item.activeSelf)
            {
                item.GetComponent<IBaseUI>().UpdateUI();//实时更新UI
            }
        }
    }

    //显示UI
    public void ShowUI(UIType type)
    {

        // A type with no registered page only logs an error.
        if (!UIDict.ContainsKey(type))
        {
            Debug.LogError("该UI集合不存在" + type + "类型的UI界面");
        }
        else
        {
            GameObject obj = UIDict[type];
            // Showing is left to the page's own ShowUI; this class never sets the object active
            // itself.
            obj.GetComponent<IBaseUI>().ShowUI();
        }
    }
    
    //隐藏UI
    public void HideUI(UIType type)
    {
        if (!UIDict.ContainsKey(type))
        {
            Debug.LogError("该UI集合不存在" + type + "类型的UI界面");
        }
        else
        {
            GameObject obj = UIDict[type];
            obj.GetComponent<IBaseUI>().HideUI();
        }
    }
}
