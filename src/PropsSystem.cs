/*
 * Holds one instance of each prop handler, built in Init, and sends a ball's prop contact to the
 * handler that matches its ProsType. Init must run before ColliderEnterProps, or the handler
 * fields are still null. ColliderExitProps has an empty body, so leaving a prop does nothing here.
 */
using UnityEngine;

public class PropsSystem : IGameSystem
{
    /// <summary>
    /// 跳跃道具
    /// </summary>
    private JumpProps mJump;

    /// <summary>
    /// 減速道具
    /// </summary>
    private SpeedDownProps mSpeedDown;

    /// <summary>
    /// 加速道具
    /// </summary>
    private SpeedUpProps mSpeedUp;

    /// <summary>
    /// 加速帶
    /// </summary>
    private SpeedHumpsProps mSpeedHump;

    /// <summary>
    /// 初始化方法
    /// </summary>
    public override void Init()
    {
        base.Init();

        // One shared handler per type serves every ball, because Act builds a new behavior for the
        // given ball on each call.
        mJump = new JumpProps();
        mSpeedDown = new SpeedDownProps();
        mSpeedUp = new SpeedUpProps();
        mSpeedHump = new SpeedHumpsProps();
    }

    /// <summary>
    /// 更新方法
    /// </summary>
    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 惡構方法
    /// </summary>
    public override void Release()
    {
        base.Release();
    }

    public void ColliderEnterProps(IBall ball, ProsType type)
    {
        switch (type)
        {
            case ProsType.Jump:
                mJump.Act(ball);
                break;
            case ProsType.SpeedDown:
                mSpeedDown.Act(ball);
                break;
            case ProsType.SpeedUp:
                mSpeedUp.Act(ball);
                break;
            case ProsType.SpeedHump:
                mSpeedHump.Act(ball);
                break;
            // A ProsType value without a case here is ignored, so the ball gets no behavior.
            default:
                break;
        }
    }
    public void ColliderExitProps(IBall ball, ProsType type)
    {

    }
}
