/*
 * MonoBehaviour base for UI screens. ShowUI activates the object, calls GameFacade.PlayShake with
 * -1 and then Init, which caches the UIManager and GameFacade instances in mUI and mFacade for
 * subclasses.
 */
using UnityEngine;

/// <summary>
/// UI界面的基类
/// </summary>
public class IBaseUI : MonoBehaviour {

    protected UIManager mUI;
    protected GameFacade mFacade;


    public IBaseUI() {
    }

    public virtual void Init() {
        mUI = UIManager.Instance;
        mFacade = GameFacade.Instance;
    }

    public virtual void ShowUI() {
        gameObject.SetActive(true);
        GameFacade.Instance.PlayShake(-1);
        Init();
    }


    public virtual void HideUI() {
        gameObject.SetActive(false);
    }

    public virtual void UpdateUI() {
    }
}
