/*
 * A single daily sign-in reward cell. InitSign fills the day and reward texts, so 20 becomes x20,
 * and UpdateSign stores the signed flag and shows the selected marker only when it is true.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 签到 日常奖励
/// </summary>
public class SignItem : MonoBehaviour
{
    [SerializeField]
    private Text m_DayTxt, m_DiamondTxt;

    [SerializeField]
    private GameObject m_SelectGo;

    private bool m_IsSign;

    public void InitSign(string day,int diamond, bool isSign)
    {
        m_DayTxt.text = day;
        m_DiamondTxt.text = "x" + diamond;
        UpdateSign(isSign);
    }

    public void UpdateSign(bool isSign)
    {
        m_IsSign = isSign;
        if (m_IsSign)
        {
            m_SelectGo.SetActive(true);
        }
        else
        {
            m_SelectGo.SetActive(false);
        }
    }
}
