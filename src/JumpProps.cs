/*
 * Jump prop. Each hit adds a new BallJumpBehavior, built for the ball that touched it.
 */
using UnityEngine;

class JumpProps : IProps
{
    public void Act(IBall ball)
    {
        ball.AddPropBehavior(new BallJumpBehavior(ball));
    }
}
