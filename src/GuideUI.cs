/*
 * When opened, sets the player's guide value to 1 and, three seconds later, replaces itself with
 * the game panel.
 */
using UnityEngine;

/// <summary>
/// 引导UI
/// </summary>
public class GuideUI : IBaseUI
{

    public override void Init()
    {
        base.Init();
        //引导玩家编号为一
        GameFacade.Instance.SetPlayerGuide(1);
        mFacade.peTimer.AddTimeTask(() =>   //引导面板关闭同时开启游戏面板
        {
            UIManager.Instance.ShowUI(UIType.GameUI);
            UIManager.Instance.HideUI(UIType.GuideUI);
        }, 3000, PETimeUnit.Millisecond, 1);
    }

    public override void ShowUI()
    {
        base.ShowUI();

    }
}
