/*
 * Links Unity physics callbacks on a ball's GameObject to its IBall and to GameFacade. Init must
 * run before any trigger or collision arrives, because every handler reads mIBall. Trigger tags
 * choose the action: End finishes the ball, Gold counts a coin, and any other tag is parsed as a
 * ProsType name and applied as a prop. Road contact keeps the isOnRoad and isRotate flags set.
 * When the player ball touches another ball, it pushes that ball away. The speed-up sound and the
 * jump prop each have a cooldown that the shared peTimer reopens.
 */
using System;
using DG.Tweening;
using PEUtils;
using UnityEngine;


public class BallMono : MonoBehaviour
{
    /// <summary>
    /// 球类接口
    /// </summary>
    private IBall mIBall;

    /// <summary>
    /// Jump cooldown gate. It closes for 500 ms after each jump prop is applied.
    /// </summary>
    private bool mIsJump = true;

    /// <summary>
    /// Cooldown gate for the speed-up sound only. It reopens 1000 ms after the sound plays.
    /// </summary>
    private bool mIsSpeedUp = true;

    /// <summary>
    /// Scales the horizontal push given to another ball. For example, an offset of (2,1,0) gives a
    /// velocity change of (1,0,0).
    /// </summary>
    private float mPushScale = 0.5f;



    /// <summary>
    /// 初始化方法
    /// </summary>
    /// <param name="Iball">球类接口</param>
    public void Init(IBall Iball)
    {
        mIBall = Iball;
    }
    /// <summary>
    /// 觸發器範圍
    /// </summary>
    /// <param name="collider">觸發碰撞器</param>
    public void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "End")
        {
            OnTriggerEnterEnd();
        }
        else if (collider.tag == "Gold")
        {
            EatGold(collider.gameObject);
        }
        else
        {
            // The Jump test below is a separate if, not an else-if. A SpeedUp tag therefore also
            // reaches the else branch and is applied as a prop, whether or not its sound cooldown
            // is open.
            if(collider.tag == "SpeedUp")
            {
                OnTriggerEnterSpeedUp();
            }
            if (collider.tag == "Jump")
            {
                OnTriggerEnterJump(collider);
            }
            else
            {
                // Any tag that reaches this line must be spelled exactly like a ProsType member,
                // because Enum.Parse matches the tag string by name.
                GameFacade.Instance.ColliderEnterProps(mIBall, (ProsType)Enum.Parse(typeof(ProsType), collider.tag));
            }
        }
    }
    /// <summary>
    /// 觸發器範圍
    /// </summary>
    /// <param name="collider">觸發碰撞器</param>
    private void OnTriggerStay(Collider collider)
    {
       
    }
    /// <summary>
    /// 離開觸發器範圍
    /// </summary>
    /// <param name="collider">觸發碰撞器</param>
    public void OnTriggerExit(Collider collider)
    {

    }

    #region
    /// <summary>
    /// 碰撞範圍
    /// </summary>
    /// <param name="collision">碰撞器</param>
    private void OnCollisionEnter(Collision collision)
    {
        // End counts as ground, so a ball standing on the finish area keeps its on-road and rotate
        // flags.
        if (collision.collider.tag == "Road" || collision.collider.tag == "End")
        {
            mIBall.pAttr.isOnRoad = true;
            mIBall.pAttr.isRotate = true;
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        // This runs every physics step while in contact, so the flags are set again even if an
        // Enter callback was missed.
        if (collision.collider.tag == "Road" || collision.collider.tag == "End")
        {
            mIBall.pAttr.isOnRoad = true;
            mIBall.pAttr.isRotate = true;
        }
        else if(collision.collider.tag == "Ball" && mIBall.pAttr.ballType == BallType.Player)
        {
            // Only the player pushes other balls, and it does so on every physics step the two
            // stay in contact.
            OnCollisionEnterBall(collision.collider);
        }
    }

    /// <summary>
    /// 碰撞範圍
    /// </summary>
    /// <param name="collision">碰撞器</param>
    private void OnCollisionExit(Collision collision)
    {
        // Only leaving Road clears the flags. Leaving End leaves them set.
        if (collision.collider.tag == "Road")
        {
            mIBall.pAttr.isOnRoad = false;
            mIBall.pAttr.isRotate = false;
        }
    }
    #endregion
    #region OnTriggerEnter相關
    /// <summary>
    /// 角色抵達終點
    /// </summary>
    private void OnTriggerEnterEnd()
    {
        // The guard makes finishing happen once, so a repeated End trigger does not add the ball
        // to the rank list twice or replay the sound.
        if (mIBall.pAttr.ballState != BallState.End)
        {
            mIBall.pAttr.ballState = BallState.End;

            //取消更新抢到第一
            GameFacade.Instance.SetIsUpdateBallTakeTheLead(true);

            GameFacade.Instance.AddRankListBall(mIBall);

            //小人到終點音效
            mIBall.PlaySound(mIBall.audioAttr.endOnClip);
        }
    }

    /// <summary>
    /// 角色進入加速範圍
    /// </summary>
    private void OnTriggerEnterSpeedUp()
    {
        if (mIsSpeedUp)
        {
            //加速音效
            mIBall.PlaySound(mIBall.audioAttr.speedUpClip);
            mIsSpeedUp = false;
            // The timer reopens the sound gate after 1000 ms. The SpeedUp prop itself is not held
            // back by this flag.
            GameFacade.Instance.peTimer.AddTimeTask(() => {
                mIsSpeedUp = true;
            }, 1000);
        }
    }


    /// <summary>
    /// 角色進入跳躍範圍
    /// </summary>
    private void OnTriggerEnterJump(Collider collider)
    {
        if (mIsJump)
        {
            mIsJump = false;
            // The gate closes before the prop is applied, so overlapping Jump triggers within 500
            // ms apply only one jump behavior.
            GameFacade.Instance.peTimer.AddTimeTask(() =>
            {
                mIsJump = true;
            }, 500);
            GameFacade.Instance.ColliderEnterProps(mIBall, (ProsType)Enum.Parse(typeof(ProsType), collider.tag));
        }
        else
        {
            return;
        }
    }

    private void OnCollisionEnterBall(Collider collider)
    {
        // The code expects the touched collider to sit on a child whose parent carries the
        // Rigidbody that is pushed.
        Transform parent = collider.transform.parent;
        Vector3 offset = parent.position - mIBall.position;
        // The Y component is dropped so the push stays horizontal.
        Vector3 power = new Vector3(offset.x, 0, offset.z) * mPushScale;
        parent.GetComponent<Rigidbody>().AddForce(power, ForceMode.VelocityChange);
    }

    private void EatGold(GameObject go)
    {
        mIBall.AddGoldCount();
        mIBall.PlayGoldSound();
        // Every ball counts the coin and plays its sound, but only the player starts the coin's
        // fly-to-player animation on the GoldMono held by the coin collider's parent.
        if(mIBall.pAttr.ballType == BallType.Player)
        {
            go.transform.parent.GetComponent<GoldMono>().PlayerEatGold();
        }
    }
    #endregion
}
