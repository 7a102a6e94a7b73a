/*
 * Lazily created singleton pool of ball GameObjects, all parented under GameDatas.BallPar, so Init
 * must run after BallPar is set. Init fills the pool with 10 inactive balls. GetBall takes the
 * last one, or builds a new one when the pool is empty, then resets its pose and physics. AddBall
 * shows a ball's label children again, locks its Rigidbody and deactivates it for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using PEUtils;

public class BallPool
{
    private static BallPool _instance = null;
    public static BallPool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BallPool();
            }
            return _instance;
        }
    }

    private BallPool()
    {

    }

    private List<GameObject> mBalls = new List<GameObject>();

    public void Init()
    {
        // Ten are made ahead of time. Requests beyond what the pool holds create new balls through
        // the else branch of GetBall.
        for (int i = 0; i < 10; i++)
        {
            GameObject go = ResourceManager.Instance.GetBallPrefab();
            go.transform.SetParent(GameDatas.BallPar);
            mBalls.Add(go);
            go.SetActive(false);
        }
    }

    public GameObject GetBall()
    {
        GameObject go;
        if (mBalls.Count > 0)
        {
            go = mBalls[mBalls.Count - 1];
            mBalls.RemoveAt(mBalls.Count - 1);
        }
        else
        {
            go = ResourceManager.Instance.GetBallPrefab();
            go.transform.SetParent(GameDatas.BallPar);
        }
        go.SetActive(true);
        go.transform.position = Vector3.zero;
        go.transform.eulerAngles = Vector3.zero;

        go.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        // The final value is FreezeRotation alone. This removes the FreezePosition that AddBall
        // set, so the ball can move again.
        go.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;

        return go;
    }
    public void AddBall(GameObject ball)
    {
        foreach (Transform child in ball.transform)
        {
            // NameCanvas and Crown_R may have been hidden during play. They are switched back on
            // so a reused ball shows them.
            if (child.name == "NameCanvas" || child.name == "Crown_R")
                child.gameObject.SetActive(true);
        }
        mBalls.Add(ball);
        ball.transform.eulerAngles = Vector3.zero;
        ball.transform.position = Vector3.zero;
        ball.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition;

        ball.SetActive(false);
    }
}
