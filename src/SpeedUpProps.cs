/*
 * Speed-up prop. Each hit adds a new BallSpeedUpBehavior for the ball that touched it.
 */
using UnityEngine;

class SpeedUpProps : IProps
{
    public void Act(IBall ball)
    {
        ball.AddPropBehavior(new BallSpeedUpBehavior(ball));
    }
}
