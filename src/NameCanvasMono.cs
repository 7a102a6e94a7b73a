/*
 * Turns the name canvas toward the main camera every frame, skipping frames until the camera is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using PEUtils;
using DG.Tweening;
public class NameCanvasMono : BallMono
{

    private void Update()
    {
        if (GameDatas.MainCamera != null)
        {
            transform.LookAt(GameDatas.MainCamera.transform);
        }
    }
}
