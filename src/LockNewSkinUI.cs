/*
 * Presents a newly unlocked ball skin. The first Init looks up the model parts under mNewBallPar,
 * caches their materials and starts an endless spin. Every Init then reactivates the model, puts
 * the texture named by GameDatas.LockNewSkinData on the wheel and middle materials, and queues two
 * sounds at 0.5 s and 2 s. Pressing collect stores the unlock, equips the skin, hides the model
 * and opens the coin animation panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 解锁UI
/// </summary>
public class LockNewSkinUI : IBaseUI
{
    public RectTransform mLight;
    public Button mCollectBtn;
    public GameObject mNewBallPar;
    private GameObject mNewBall;
    private GameObject mSkinLockBall;
    private GameObject mSkinLockBase;
    private GameObject mWheel;
    private GameObject mMid;
    private Material mWheelMat;
    private Material mMidMat;
    private Material mBaseMat;

    public AudioClip mSkinLockClip;
    private Vector3 mTopPoint = new Vector3(0f, 1f, 0f);
    private Vector3 mMidPoint = new Vector3(0f, 0.177f, 0f);

    private bool isInitList = true;

    public override void Init()
    {
        base.Init();
        FirstInit();
        SetSkin();
    }

    void FirstInit()
    {
        // The lookups and the spin chain run only once; later Init calls reuse the cached
        // materials, so FirstInit must run before SetSkin.
        if (!isInitList) return;
        isInitList = false;
        mNewBall = MonoTools.FindGoByParent(mNewBallPar, "SkinLockBall");
        mSkinLockBall = MonoTools.FindGoByParent(mNewBallPar, "SkinLockBall");
        mSkinLockBase = MonoTools.FindGoByParent(mNewBallPar, "SkinLockBase");
        mWheel = MonoTools.FindGoByParent(mNewBallPar, "Wheel");
        mMid = MonoTools.FindGoByParent(mNewBallPar, "Mid");
        mWheelMat = mWheel.GetComponent<Renderer>().material;
        mMidMat = mMid.GetComponent<Renderer>().material;
        mBaseMat = mSkinLockBase.GetComponent<Renderer>().material;
        BallRotateHalfTurn();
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
    }

    public void BtnClickCollect()
    {
        mFacade.PlayTapSound();
        SaveNewSkinData();
        mNewBallPar.SetActive(false);
        GameFacade.Instance.CollectNewSkin();
        GameDatas.ClickGoldBtnPos = new Vector3(1000f, 1000f, 1100f);
        UIManager.Instance.ShowUI(UIType.CoinAniUi);
    }

    void SetSkin()
    {
        mNewBallPar.SetActive(true);
        Texture tex = ResourceManager.Instance.GetBallTexture(GameDatas.LockNewSkinData.name);
        mWheelMat.mainTexture = tex;
        mMidMat.mainTexture = tex;
        //新球出现的播放声音
        mFacade.peTimer.AddTimeTask(() =>
        {
            SoundHelper.Instance.PlaySound(ResName.skinLockMusic, 3, GameDatas.MusicOnOff);
        }, 500, PETimeUnit.Millisecond, 1);
        mFacade.peTimer.AddTimeTask(() =>
        {
            SoundHelper.Instance.PlaySound(ResName.lockCarMusic, 3, GameDatas.MusicOnOff);
        }, 2000, PETimeUnit.Millisecond, 1);
    }

    void SaveNewSkinData()
    {
        // Writes isLock 1, the value SelectSkinUI treats as unlocked, and equips the skin; the
        // result of SaveSkinLockData is only logged, so a failure does not stop the collect flow.
        SkinLockData data = new SkinLockData();
        data.skinId = GameDatas.LockNewSkinData.skinId;
        data.isLock = 1;
        mFacade.SetPlayerSkin(GameDatas.LockNewSkinData.skinId);
        if (mFacade.SaveSkinLockData(data))
        {
            Debug.Log("解锁并保存数据。 成功！！！");
        }
        else
        {
            Debug.Log("解锁并保存数据。 失败！！！");
        }
    }

    void BallRotateHalfTurn()
    {
        //新球旋转
        mSkinLockBall.transform.DORotate(new Vector3(0f, 180f, 0f), 5f).SetEase(Ease.Linear).onComplete = BallRotateFullTurn;
    }

    void BallRotateFullTurn()
    {
        mSkinLockBall.transform.DORotate(new Vector3(0f, 360f, 0f), 5f).SetEase(Ease.Linear).onComplete = BallRotateHalfTurn;
    }

    /// <summary>
    /// 世界坐标转屏幕坐标
    /// </summary>
    /// <param name="canvasRectTransform"></param>
    /// <param name="camera"></param>
    /// <param name="worldPosition"></param>
    /// <returns></returns>
    public static Vector2 WorldToUGUIPosition(RectTransform canvasRectTransform, Camera camera, Vector3 worldPosition)
    {
        // Viewport coordinates run from 0 to 1 starting at the camera's bottom-left, so scaling
        // them by the canvas rect gives a point measured from the canvas's bottom-left corner.
        // Example: viewport (0.5, 0.25) on a 1080 by 1920 rect gives (540, 480). Points off screen
        // fall outside the rect.
        Vector2 viewportPosition = camera.WorldToViewportPoint(worldPosition);
        return new Vector2(((viewportPosition.x * canvasRectTransform.rect.width)),
        ((viewportPosition.y * canvasRectTransform.rect.height)));
    }
}
