/*
 * Splash screen timed with Invoke. One second after Start the image changes to a channel-specific
 * sprite, and one second later the Game scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// 加载界面的脚本
/// </summary>
public class Loading : MonoBehaviour
{
    /// <summary>
    /// 底图
    /// </summary>
    [SerializeField]
    private Image m_Heath;

    void Awake()
    {

    }

    void Start()
    {
        // Invoke finds the method by its name string, so renaming SwitchHeath or LoadMain without
        // updating these strings stops the sequence.
        Invoke("SwitchHeath", 1f);
    }

    private void SwitchHeath()
    {
        // Only ChannelStr "4399" gets Heath1. Every other value, including the default "default",
        // gets HeathBg.
        if (GameDatas.ChannelStr == "4399")
        {
            m_Heath.sprite = Resources.Load<Sprite>("UI/Common/Heath1");
        }
        else
        {
            m_Heath.sprite = Resources.Load<Sprite>("UI/Common/HeathBg");
        }

        Invoke("LoadMain", 1f);
    }

    private void LoadMain()
    {
        //跳转场景
        SceneManager.LoadScene("Game");

    }

}
