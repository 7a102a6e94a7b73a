/*
 * Speed-hump prop. Its Act has an empty body and leaves the ball unchanged.
 */
using UnityEngine;

class SpeedHumpsProps : IProps
{
    public void Act(IBall ball)
    {
    }
}
