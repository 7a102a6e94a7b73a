/*
 * Abstract base for a rolling ball. It wraps the ball's GameObject and builds the component, data
 * and audio helpers in the constructor; Init then names the ball, applies skin 0 and places it at
 * the spawn point. Callers drive it through two methods. Update scrolls the middle texture.
 * FixedUpdate runs any prop behavior, moves or brakes the ball according to its state, turns it,
 * checks for a fall and refreshes its trail line.
 */
using UnityEngine;
using System.Collections.Generic;


public abstract class IBall {
    protected string mName;//名称
    protected float mSpeed;//速度
    protected int mSkinIndex;//皮肤索引

    protected GameObject mGameObject;//对象
    protected Vector3 mPosition;//出生地点

    //自加的量
    private float mAddZ;
    /// <summary>
    /// Current yaw in degrees, kept between 0 and 90 by Rotation.
    /// </summary>
    private float mRotateY;
    /// <summary>
    /// Horizontal texture offset that AutoRotation adds to on every call; it is never reset.
    /// </summary>
    private float mMidRotate;
    /// <summary>
    /// mAddX and mAddZ are the -X and +Z parts of the travel direction; starting at X = 1, Z = 0,
    /// the ball first heads straight along -X.
    /// </summary>
    private float mAddX = 1f;
    //移动的增量
    private float mMedian = GameDatas.Turn;


    public IBall(string name, GameObject gameObject, float speed, int skinIndex, Vector3 pos) {
        this.mName = name;
        this.mGameObject = gameObject;
        this.mSpeed = speed;
        this.mSkinIndex = skinIndex;
        this.mPosition = pos;
        // The three helpers are created before Init because Init, including any subclass override,
        // reads monoAttr and pAttr.
        monoAttr = new BallMonoAttr(this);
        pAttr = new PrivateAttr(this);
        audioAttr = new AudioAttr(this);
        Init();
    }


    //监视组件
    public BallMonoAttr monoAttr { get; private set; }
    //数据
    public PrivateAttr pAttr { get; private set; }
    //声音
    public AudioAttr audioAttr { get; private set; }
    //绑定属性
    public string name {
        get { return mName; }
        set {
            // The setter also writes the new name into the label, so the label follows renames.
            mName = value;
            monoAttr.nameTxt.text = mName;
        }
    }
    public Vector3 position {
        get { return mGameObject.transform.position; }
        set { mGameObject.transform.position = value; }
    }
    //GameObject
    public GameObject gameObject {
        get {
            return mGameObject;
        }
    }
    //欧拉角
    private Vector3 localEulerAngles {
        set {
            mGameObject.transform.localEulerAngles = value;
        }
    }
    public float speed {
        get { return mSpeed; }
        set { mSpeed = value; }
    }
    //构造初始化
    public virtual void Init() {
        InitName();
        SetSkin(0);
        position = mPosition;
        monoAttr.crown.SetActive(false);
        monoAttr.your.SetActive(false);
    }
    /// <summary>
    /// Type 0 picks the normal texture for mSkinIndex and any other value picks the dim one; the
    /// same texture goes onto both Wheel and Mid.
    /// </summary>
    public void SetSkin(int type = 0) {
        Texture texture;
        if (type == 0) {
            texture = ResourceManager.Instance.GetBallTexture(mSkinIndex);
        } else {
            texture = ResourceManager.Instance.GetBallDimTexture(mSkinIndex);
        }

        MonoTools.SetTextureByGameObject(monoAttr.Wheel, texture);
        MonoTools.SetTextureByGameObject(monoAttr.Mid, texture);
    }

    private void InitName() {
        monoAttr.nameTxt.text = mName;
    }

    //设置皮肤
    public void SetPlayerSkin(int index) {
        // The index is stored first because SetSkin reads mSkinIndex, so the new skin's normal
        // texture is loaded.
        mSkinIndex = index;
        SetSkin();
    }
    public virtual void Update() {
        AutoRotation();
    }
    //步长的时间更新事件
    public virtual void FixedUpdate() {
        DriveMove();
        Rotation();
        // The trail line is shown and refreshed only while TestFPX.index is at least 3; otherwise
        // it is hidden and its point list is left untouched.
        if (TestFPX.index >= 3) {
            monoAttr.lineGo.SetActive(true);
            UpdateLine();
        } else {
            monoAttr.lineGo.SetActive(false);
        }
    }

    //驱动有效的运动
    private void DriveMove() {
        //如果克星行为驱动不为空则驱动
        if (pAttr.ballBehavior != null) {
            // The prop behavior is updated on every fixed step whatever the ball state, before any
            // movement in that step.
            pAttr.ballBehavior.Update();
        }
        //如果球状态不为结束则该球移动
        if (pAttr.ballState == BallState.Game) {
            // Only the Game state moves the ball by input and checks for a fall; End coasts to a
            // stop, and other states leave the ball still.
            Move();
            Failed();
        } else if (pAttr.ballState == BallState.End) {
            EndMove();
        }
    }
    //Y轴右转
    private void Move() {
        //如果滑动轮的方向为右
        //X轴负方向
        if (pAttr.dir == Direction.Right) {
            // Right grows the Z part by mMedian and derives X so that X² + Z² = 1, which keeps the
            // speed constant while turning; for example, Z = 0.6 gives X = √(1 − 0.36) = 0.8.
            mAddZ += mMedian;
            if (mAddZ >= 1) {
                mAddZ = 1;
            }
            mAddX = Mathf.Sqrt(1 - mAddZ * mAddZ);
        }
        //如果滑动轮的方向为左
        //Z轴正方向
        else if (pAttr.dir == Direction.Left) {
            // Left mirrors this: X grows and Z is derived from it, turning the ball back toward
            // -X.
            mAddX += mMedian;
            if (mAddX >= 1) {
                mAddX = 1;
            }
            mAddZ = Mathf.Sqrt(1 - mAddX * mAddX);
        }
        // A final clamp keeps both parts within 0..1 before they scale the step.
        if (mAddX <= 0) {
            mAddX = 0;
        }
        if (mAddX >= 1) {
            mAddX = 1;
        }
        if (mAddZ <= 0) {
            mAddZ = 0;
        }
        if (mAddZ >= 1) {
            mAddZ = 1;
        }

        // Step length is mSpeed × addSpeed × 0.0005 per fixed step; for example, speed 20 and
        // addSpeed 1 give 0.01, split into -X and +Z by the direction parts.
        Vector3 pos = this.position;
        //移动距离 = 序列帧距离 * 单位时间距离 * 速度
        float distance = mSpeed * pAttr.addSpeed * 0.0005f;
        //移动距离
        this.position = new Vector3(pos.x - mAddX * distance, pos.y, pos.z + mAddZ * distance);
    }
    //失败
    private void Failed() {
        // Dropping to y ≤ -0.3 switches the state to Die and plays the death clip; Failed is only
        // called in Game, so the clip starts once.
        if (position.y <= -0.3f) {
            pAttr.ballState = BallState.Die;
            PlaySound(audioAttr.ballDieClip);
        }
    }
    //终点时的缓冲运动
    private void EndMove() {
        // Both parts shrink by half of mMedian per step until each reaches 0, so the ball slows
        // and stops; this step ignores addSpeed.
        mAddX -= mMedian / 2;
        mAddZ -= mMedian / 2;
        if (mAddZ <= 0) {
            mAddZ = 0;
        }
        if (mAddX <= 0) {
            mAddX = 0;
        }
        Vector3 pos = this.position;
        //移动距离 = 序列帧距离 * 单位时间距离 * 速度
        float distance = mSpeed * 0.0005f;
        //移动距离
        this.position = new Vector3(pos.x - mAddX * distance, pos.y, pos.z + mAddZ * distance);
    }

    //旋转 Y轴
    private void Rotation() {
        // Yaw moves 10 degrees per fixed step, so a full turn from 0 to 90 takes 9 steps; Right
        // turns toward 90 and Left toward 0.
        if (pAttr.dir == Direction.Right) {
            if (mRotateY < 90)
                mRotateY += 10;
        } else if (pAttr.dir == Direction.Left) {
            if (mRotateY > 0)
                mRotateY -= 10;
        }

        if (mRotateY > 90) {
            mRotateY = 90;
        }
        if (mRotateY < 0) {
            mRotateY = 0;
        }
        localEulerAngles = new Vector3(0, mRotateY, 0);
    }
    //线
    private void UpdateLine() {
        // posList holds the trail with the newest point first; the oldest point is dropped before
        // each insert, so the list never holds more than GameDatas.LinePosLen points.
        if (pAttr.posList.Count >= GameDatas.LinePosLen) {
            pAttr.posList.RemoveAt(pAttr.posList.Count - 1);
        }
        if (pAttr.isOnRoad) {
            pAttr.posList.Insert(0, new Vector3(position.x, position.y - 0.05f, position.z));
        } else {
            // Leaving the road discards the trail, so the line has no points until the ball is
            // back on the road.
            pAttr.posList = new List<Vector3>(GameDatas.LinePosLen);
        }
        // The list is copied to an array on every step for SetPositions, and positionCount is set
        // first to match its length.
        pAttr.linePositions = pAttr.posList.ToArray();
        monoAttr.line.positionCount = pAttr.linePositions.Length;
        monoAttr.line.SetPositions(pAttr.linePositions);
    }
    //自动旋转皮肤
    private void AutoRotation() {
        // The Mid texture's offset grows by 0.1 on each Update call, so the scroll speed follows
        // the frame rate.
        mMidRotate += 0.1f;
        monoAttr.midMaterial.SetTextureOffset("_MainTex", new Vector2(mMidRotate, 0));
    }
    /*------------------------------------- 公共方法区域------------------------------------------ */
    public void AddPropBehavior(IBallPropsBehavior ballBehavior) {
        // This replaces any earlier behavior; DriveMove then updates it on every fixed step.
        pAttr.ballBehavior = ballBehavior;
    }
    //设置皇冠
    public void SetCrown(bool bl) {
        monoAttr.crown.SetActive(bl);
    }
    //添加金币
    public void AddGoldCount() {
        ++pAttr.goldCount;
    }
    //播放音效
    public void PlayGoldSound() {
        // AI balls return early, so only the other ball types play the gold sound.
        if (pAttr.ballType == BallType.AIer) return;
        SoundHelper.Instance.PlaySound(ResName.goldMusic, 3, GameDatas.MusicOnOff);
    }
    //播放无线声音
    public void PlaySound(AudioClip audioClip, float soundvalue = 1.0f) {
        // Volume is the requested level scaled by GameDatas.MusicOnOff; the default of 1.0 uses
        // MusicOnOff directly, which gives the same result.
        if (soundvalue != 1.0f) {
            monoAttr.audioSource.volume = soundvalue * GameDatas.MusicOnOff;
        } else {
            monoAttr.audioSource.volume = GameDatas.MusicOnOff;
        }
        monoAttr.audioSource.clip = audioClip;
        monoAttr.audioSource.Play();
    }
    //停止播放声音
    public void StopSound() {
        monoAttr.audioSource.Stop();
    }
}
