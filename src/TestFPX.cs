/*
 * Samples the frame rate every 0.2 s, keeps every sample, and on request steps the global quality
 * level down when too many samples were slow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestFPX : MonoBehaviour {

    float count;

    /// <summary>
    /// OnGUI
    /// </summary>
    [Header("OnGUI for frame rate---")]
    public Color textColor = Color.white;
    public int guiFontSize = 50;
    private string label = string.Empty;
    GUIStyle style = new GUIStyle();
    List<int> countlist = new List<int>();

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    IEnumerator Start()
    {
        while (true)
        {
            // Instantaneous rate from the last frame; for example, a deltaTime of 0.02 gives 50.
            count = 1 / Time.deltaTime;
            label = string.Format("{0:N2}", count);
            yield return new WaitForSeconds(0.2f);
            countlist.Add((int)count);
        }
    }
    public void SetQuality()
    {
        int num = 0;
        for (int i = 0; i < countlist.Count; i++)
        {
            if (countlist[i] < 45)
            {
                num++;
            }
        }
        // More than 30 samples under 45 fps in total since start (30 samples of 0.2 s is 6 s)
        // lowers the static index by one, never below 1, so 3 becomes 2.
        if (num > 30)
        {
            if (index > 1)
            {
                index--;
            }
            SetPlayerQuality(index);
        }
    }
    public static int index = 3;
    public void SetPlayerQuality(int index)
    {
        QualitySettings.SetQualityLevel(index, true);
    }

}
