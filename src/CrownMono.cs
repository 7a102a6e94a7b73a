/*
 * Spins the object forever around Y by chaining two linear DOTween rotations. One turns to 180
 * degrees, the other to 360, each takes mSpeed seconds, and each starts the other when it
 * completes.
 */
using DG.Tweening;
using UnityEngine;

public class CrownMono : MonoBehaviour
{
    private float mSpeed = 2; 
    public void Start()
    {
        RotateHalfTurn();
    }


    private void RotateHalfTurn()
    {
        transform.DORotate(new Vector3(0,180,0), mSpeed).SetEase(Ease.Linear).onComplete = RotateFullTurn;
    }

    private void RotateFullTurn()
    {
        transform.DORotate(new Vector3(0, 360, 0), mSpeed).SetEase(Ease.Linear).onComplete = RotateHalfTurn;
    }

}
