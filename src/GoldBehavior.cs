/*
 * Gold prop behavior whose Update does nothing, so holding it never changes the ball's speed
 * multiplier.
 */
using UnityEngine;

public class GoldBehavior : IBallPropsBehavior
{
    private IBall mBall;

    public GoldBehavior(IBall ball)
    {
        mBall = ball;
    }
    public void Update()
    {
      
    }
}
