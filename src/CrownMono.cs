using DG.Tweening;
using UnityEngine;

public class CrownMono : MonoBehaviour
{
    private float mSpeed = 2; 
    public void Start()
    {
        Method1();
    }


    private void Method1()
    {
        transform.DORotate(new Vector3(0,180,0), mSpeed).SetEase(Ease.Linear).onComplete = Method2;
    }

    private void Method2()
    {
        transform.DORotate(new Vector3(0, 360, 0), mSpeed).SetEase(Ease.Linear).onComplete = Method1;
    }

}
