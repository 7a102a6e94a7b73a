/*
 * Speed-down prop. Each hit adds a new BallSpeedDownBehavior for the ball that touched it.
 */
using UnityEngine;

class SpeedDownProps : IProps
{
    public void Act(IBall ball)
    {
        ball.AddPropBehavior(new BallSpeedDownBehavior(ball));
    }
}
