/*
 * Slow-down prop: it plays the slow-down particles and drops the speed multiplier to 0.6. Each
 * Update then raises it by 0.01, so it climbs back and is held at 1 after about 40 calls.
 */
using UnityEngine;

internal class BallSpeedDownBehavior : IBallPropsBehavior
{
    private IBall mBall;

    public BallSpeedDownBehavior(IBall ball)
    {
        mBall = ball;
        mBall.monoAttr.speedDownPar.Play();
        mBall.pAttr.addSpeed = 0.6f;
    }

    public void Update()
    {
        if (mBall.pAttr.addSpeed >= 1)
        {
            mBall.pAttr.addSpeed = 1;
        }
        else
        {
            mBall.pAttr.addSpeed += 0.01f;
        }
    }
}
