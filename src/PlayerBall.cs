/*
 * Player-controlled ball: pressing the mouse button steers right and releasing it steers left.
 * Each press or release plays a sound that is cut after 500 ms, and drift particles play for a
 * short while after a turn. In the Game state the main camera keeps the offset captured from
 * GameDatas.GamePoint at Init. In the End state the camera orbits the ball, and Update reports Die
 * or End to GameFacade as a failure or a win.
 */
using DG.Tweening;
using UnityEngine;


public class PlayerBall : IBall {
    //主相机的位置及旋转角度
    private Vector3 mMainCameraV3;
    //滑动时间
    private float time;
    //结束摄像机旋转时间
    private float mEndTime = 3f;

    public PlayerBall(string name, GameObject gameObject, float speed, int skinIndex, Vector3 position)
        : base(name, gameObject, speed, skinIndex, position) {
    }

    public override void Init() {
        base.Init();
        this.pAttr.ballType = BallType.Player;
        // The camera offset is read from GamePoint once, here; MainCameraFollowPlayer adds the
        // player's x and z to it.
        this.mMainCameraV3 = GameDatas.GamePoint.position;
        this.monoAttr.nameCanvas.SetActive(false);
        this.monoAttr.capsuleCollider.enabled = false;
    }

    public override void Update() {
        switch (pAttr.ballState) {
            case BallState.Start:
                break;
            case BallState.Game:
                base.Update();
                ControllerMove();
                MainCameraFollowPlayer();
                this.monoAttr.nameTxt.gameObject.SetActive(false);
                this.monoAttr.your.SetActive(true);
                break;
            case BallState.Die:
                // FailedGame, and WinGame below, are called on every Update for as long as the
                // ball stays in that state.
                GameFacade.Instance.FailedGame();
                break;
            case BallState.End:
                MainCameraRotatePlayer();
                GameFacade.Instance.WinGame();
                break;
        }
    }

    /// <summary>
    /// 控制移动
    /// </summary>
    private void ControllerMove() {
        //按下 右滑
        if (Input.GetMouseButtonDown(0)) {
            PlaySound(audioAttr.goOnRightClip);
            // Direction changes only on a real switch, and a 0.8 s drift starts only if none is
            // already running, so repeated switches do not extend it.
            if (base.pAttr.dir == Direction.Left) {
                base.pAttr.dir = Direction.Right;
                if (time == 0.0f) {
                    time += 0.8f;
                }
            }

            // A one-shot timer stops the sound 500 ms later.
            GameFacade.Instance.peTimer.AddTimeTask(delegate () {
                StopSound();
            }, 500, PETimeUnit.Millisecond, 1);
        }
        //松开 左滑
        if (Input.GetMouseButtonUp(0)) {
            PlaySound(audioAttr.goOnLeftClip);
            if (base.pAttr.dir == Direction.Right) {
                base.pAttr.dir = Direction.Left;

                if (time == 0.0f) {
                    time += 0.8f;
                }
            }

            GameFacade.Instance.peTimer.AddTimeTask(delegate () {
                StopSound();
            }, 500, PETimeUnit.Millisecond, 1);
        }

        // Particles play while any drift time remains; time then counts down by deltaTime and is
        // floored at 0, giving 0.8 s of drift after a switch.
        if (this.time != 0) {
            this.monoAttr.driftPar.Play();
        } else {
            this.monoAttr.driftPar.Stop();
        }
        time -= UnityEngine.Time.deltaTime;
        if (time < 0) {
            time = 0;
        }
    }
    //主相机跟随玩家
    private void MainCameraFollowPlayer() {
        Vector3 playerPos = position;
        // The height comes only from the offset, so the camera follows the ball's x and z but not
        // its y.
        GameDatas.MainCamera.transform.position = new Vector3(mMainCameraV3.x + playerPos.x, mMainCameraV3.y, mMainCameraV3.z + playerPos.z);
    }
    //主相机在终点时绕玩家旋转
    private void MainCameraRotatePlayer() {
        // mEndTime starts at 3, so the first second does nothing. For the next 2 s the camera
        // circles the ball at 100 degrees per second around the vertical axis, faces it, and
        // closes in along its view at 0.7 units per second. After that it stays still.
        mEndTime -= Time.deltaTime;
        if (mEndTime < 2f && mEndTime > 0f) {
            GameDatas.MainCamera.transform.RotateAround(position, Vector3.up, Time.deltaTime * 100);
            GameDatas.MainCamera.transform.LookAt(position);
        } else {
            return;
        }
        Vector3 face = GameDatas.MainCamera.transform.forward;
        Vector3 temp = GameDatas.MainCamera.transform.position;
        GameDatas.MainCamera.transform.position = temp + face * Time.deltaTime * 0.7f;
    }

}
