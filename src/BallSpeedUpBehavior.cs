/*
 * Speed-up prop: it plays both speed-up particle systems and sets the multiplier to 1.6. Each
 * Update then lowers it by 0.015, so it reaches 1 and stays there after about 40 calls.
 */
using UnityEngine;

internal class BallSpeedUpBehavior : IBallPropsBehavior
{
    private IBall mBall;

    public BallSpeedUpBehavior(IBall ball)
    {
        mBall = ball;
        mBall.monoAttr.speedUpPar.Play();
        mBall.monoAttr.speedUpLightPar.Play();
        mBall.pAttr.addSpeed = 1.6f;
    }

    public void Update()
    {
        if (mBall.pAttr.addSpeed <= 1)
        {
            mBall.pAttr.addSpeed = 1;
        }
        else
        {
            mBall.pAttr.addSpeed -= 0.015f;
        }
    }
}
