/*
 * One wheel slot label: Init stores the slot id and amount and shows the amount prefixed by x.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurntableItem : MonoBehaviour
{
    [SerializeField]
    private Text m_DiamondTxt;

    private int m_Id;
    private int m_DiamondCount;

    public void Init(int id,int diamondCount)
    {
        m_Id = id;
        m_DiamondCount = diamondCount;
        m_DiamondTxt.text = "x" + m_DiamondCount;
    }
}
