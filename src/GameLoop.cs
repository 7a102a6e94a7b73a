/*
 * Forwards Unity's Start, Update and FixedUpdate to GameFacade.Instance's Init, Update and
 * FixedUpdate.
 */
using UnityEngine;

/// <summary>
/// 游戏入口，驱动外观的更新
/// </summary>
public class GameLoop : MonoBehaviour
{
    void Start()
    {
        GameFacade.Instance.Init();
    }

    void Update()
    {
        GameFacade.Instance.Update();
    }

    void FixedUpdate()
    {
        GameFacade.Instance.FixedUpdate();
    }
}
