/*
 * Jump prop: when created, it gives the ball an instant upward velocity change of GameDatas.Jump
 * and a 1.2 speed multiplier. Each Update then lowers the multiplier by 0.01 until it settles at
 * 1, about 20 calls later.
 */
using UnityEngine;

internal class BallJumpBehavior : IBallPropsBehavior
{
    private IBall mBall;

    public BallJumpBehavior(IBall ball)
    {
        mBall = ball;
        mBall.pAttr.addSpeed = 1.2f;
        mBall.monoAttr.rigidbody.AddForce(new Vector3(0, GameDatas.Jump, 0), ForceMode.VelocityChange);
    }

    public void Update()
    {
        if (mBall.pAttr.addSpeed <= 1)
        {
            mBall.pAttr.addSpeed = 1;
        }
        else
        {
            mBall.pAttr.addSpeed -= 0.01f;
        }
    }
}
