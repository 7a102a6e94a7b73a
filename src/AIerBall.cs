/*
 * Steers a computer ball in a zigzag along a fixed list of waypoints. On each frame in the Game
 * state, the base update runs first. Then AI moves to the next waypoint once the ball is within
 * mRange of the current one and flips the turn sign. ControllerMove turns that sign into Left or
 * Right on the shared attributes. After the last waypoint is reached, the direction stops
 * changing.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIerBall : IBall
{
    /// <summary>
    /// AI触发范围
    /// </summary>
    private const float mRange = 0.6f;
    /// <summary>
    /// 索引
    /// </summary>
    private int mIndex;
    /// <summary>
    /// 方向索引
    /// </summary>
    private int mDirIndex = 1;
    /// <summary>
    /// 主相机
    /// </summary>
    private Transform mMainCamera;
    /// <summary>
    /// 主相机坐标
    /// </summary>
    private Vector3 mMainCameraV3;
    /// <summary>
    /// 路径点
    /// </summary>
    private List<Vector3> mPathList = new List<Vector3>();

    private bool isBool = true;

    public AIerBall(string name,GameObject gameObject,float speed,int skinIndex,Vector3 position, List<Vector3> PathList) : 
        base(name,gameObject, speed, skinIndex, position)
    {
        // The list passed in is kept by reference, not copied, so later changes to it by the
        // caller change this ball's route.
        mPathList = PathList;
    }

    public override void Init()
    {
        base.Init();
        pAttr.ballType = BallType.AIer;
        mMainCamera = Camera.main.transform;
        mMainCameraV3 = mMainCamera.position;
    }

    public override void Update()
    {
        if (pAttr.ballState != BallState.Game) {
            return;
        }
        // AI runs before ControllerMove, so a waypoint reached this frame changes the direction on
        // the same frame.
        base.Update();
        AI();
        ControllerMove();
        // The name label is hidden on every frame of play, so a computer ball never shows a name
        // even if something else turns it back on.
        monoAttr.nameTxt.gameObject.SetActive(false);
    }


    /// <summary>
    /// AI
    /// </summary>
    private void AI()
    {
        if (mIndex >= mPathList.Count)
        {
            return;
        }
        // Example: with waypoints A then B, coming within 0.6 of A moves mIndex to B and flips the
        // sign from 1 to -1, so the ball steers Right until it reaches B.
        if (Vector3.Distance(mPathList[mIndex], position) <= mRange)
        {
            mIndex++;
            mDirIndex *= -1;
        }
    }


    /// <summary>
    /// 控制方向
    /// </summary>
    private void ControllerMove()
    {
        if (mDirIndex == 1)
        {
            pAttr.dir = Direction.Left;
        }
        if (mDirIndex == -1)
        {
            pAttr.dir = Direction.Right;
        }
    }

}
