/*
 * Bridges the game to the phone side. It starts Umeng analytics from a packed settings string,
 * forwards ad requests to a Java class through static calls, receives rewarded-ad results through
 * public callback methods, and asks a Java tools class to vibrate. Instance builds a persistent
 * GameObject carrying the component when none exists yet, and Awake records whichever component
 * wakes. InitAD must run before any ad call, since every ad method goes through the Java class it
 * stores.
 */
using System;
using UnityEngine;
using Umeng;
/// <summary>
/// sdk类
/// </summary>
public class SdkManager : MonoBehaviour
{
    
    AndroidJavaClass _AJC ;
    [HideInInspector]
    static SdkManager _instance = null;

    private SdkManager() { }

    

    public static SdkManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "SdkManager";
                _instance = go.AddComponent<SdkManager>();

                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    void Awake()
    {
        // Overwrites the stored instance with this component, so one placed in a scene also
        // becomes Instance and survives scene loads.
        _instance = gameObject.GetComponent<SdkManager>();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 友盟初始化
    /// </summary>
    /// <param name="arg">U盟mkey</param>
    public void InitUM(string arg)
    {
        string[] strArr = arg.Split('@');
        string mkey = strArr[0];
        string ChannelStr = strArr[1];
        string PackageName = strArr[2];
        string ChannelId = strArr[3];
        string version = strArr[4];
        GameDatas.ChannelStr = ChannelStr;
        GameDatas.ChannelId = ChannelId;
        GameDatas.version = version;
        
        Umeng.Analytics.StartWithAppKeyAndChannelId(mkey, ChannelStr);


        // Sent once per initialisation, right after Umeng starts.
        Umeng.Analytics.Event(UMEvent.StartGame);
    }

    
    public void InitAD(string Path)
    {
        // Path names the Java class that the ad calls below target; until this runs, _AJC is null
        // and those calls throw.
        _AJC = new AndroidJavaClass(Path);
    }
    public void PlayBannerAd()//展示banner
    {
        _AJC.CallStatic("PlayBannerAd");
    }
    public void RemoveBannerAd()//移除所有的banner广告
    {
        _AJC.CallStatic("RemoveBannerAd");
    }
    public void PlayInteractionAd()//播放插屏，一般配合展示banner来用
    {
        _AJC.CallStatic("PlayInteractionAd");
    }

    
    event Action<bool> AdPlayResult;
    /// <summary>
    /// video播放结果
    /// </summary>
    public void PlayVideoAd(Action<bool> playResult)
    {

        print(1);
        // Callbacks pile up until a result arrives, so two requests made before a result both
        // receive the same single outcome.
        AdPlayResult += playResult;

        _AJC.CallStatic("PlayVideoAd");
    }
    public void LoadFullScreenAd() { }
    public void PlayFullScreenAd()
    {
        _AJC.CallStatic("PlayFullVideoAd");
    }

    public void OnRewardADSuccess()//这里从安卓过来的方法需要是public，回调时候有执行
    //播放视频获取结果
    {
        if (AdPlayResult != null)//一定注意判断不为空，可能在播放完成以后再进行了奖励广告的播放，这样导致继续执行添加buff代码，导致出错
        {
            AdPlayResult(true);
            // Cleared after one call, so a later result with no new request reaches nobody.
            AdPlayResult = null;
        }
        //播放视频成功
    }
    public void OnRewardADFailed()
    {
        if (AdPlayResult != null)//一定注意判断不为空，可能在播放完成以后再进行了奖励广告的播放，这样导致继续执行添加buff代码，导致出错
        {
            AdPlayResult(false);
            AdPlayResult = null;
        }
    }
    /// <summary>
    /// shock震动持续时长，间隔时长，持续时长-2次震动都要大于0，然后震动持续时长带上基础的震动时长，shakenub震动次数，-1是一直震动，大于0代表次数，0是不震动
    /// </summary>
    /// <param name="shock"></param>
    /// <param name="shakenub">震动次数</param>
    private void Shake(long[] shock, int shakenub)
    {
        // Disposed after the single static call, so the Java class is looked up again on every
        // shake.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.obsabex.ballrun.Tools"))
        {
            jc.CallStatic("ClickShake", shock, shakenub);
        }
    }
    /// <summary>
    /// 震动 
    /// </summary>
    /// <param name="shock">震动规则，0延时，n震动毫秒，n间歇毫秒</param>
    /// <param name="shakenub">震动次数，-1默认为一直震动，大于0为震动次数，0为不震动，有from作用</param>
    public void ShakeHands(long[] shock=null, int shakenub = -1)
    {
        if (shock == null)
        {
            // Default pattern under the rule above: no delay, 100 ms of vibration, then
            // zero-length gaps.
            shock = new long[] { 0, 100, 0, 0 };
        }
        
        Shake(shock, shakenub);
    }

}

/// <summary>
/// Event ids passed to Umeng.Analytics.Event; only StartGame is sent in this class.
/// </summary>
public static class UMEvent
{
    public static string StartGame= "cishu1";
    public static string StartLv = "guanka1";
    public static string FailedLv = "guanka2";
    public static string WinLv = "guanka3";
}
