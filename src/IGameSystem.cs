using UnityEngine;

/// <summary>
/// 游戏系统的抽象类
/// </summary>
public abstract  class IGameSystem {
    //全局调度器
    protected GameFacade mFacade;
    //界面管理器
    protected UIManager mUI;
    //构造函数
    protected IGameSystem() {
    }
    //构造方法的初始化
    public virtual void Init() {
        mFacade = GameFacade.Instance;
        mUI= UIManager.Instance;
    }
    //Update
    public virtual void Update() {
    }
    //FixedUpdate
    public virtual void FixedUpdate() {
    }
    //Release
    public virtual void Release() {
    }

}
