/*
 * Owns every ball in the race. Each frame it picks the leader for the crown, passes Update and
 * FixedUpdate on to every ball in mBalls, then drops at most one dead ball from that list. AddBall
 * also records each ball in mPoolList, so a dead ball stays there until RecycleAllBall hands its
 * GameObject and line effect back to their pools and ClearBall empties all three lists. Progress
 * means straight-line closeness to GameDatas.EndPos and drives both the crown and the ranking.
 * SetPlayer must be called before the player helpers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 球系统
/// </summary>
public class BallSystem : IGameSystem
{
    /// <summary>
    /// 玩家球
    /// </summary>
    private IBall mPlayer;
    /// <summary>
    /// 游戏球对象
    /// </summary>
    private List<IBall> mBalls = new List<IBall>();
    /// <summary>
    /// 排行榜球对象
    /// </summary>
    private List<IBall> mRankList = new List<IBall>();
    /// <summary>
    /// 对象池列表球
    /// </summary>
    private List<IBall> mPoolList = new List<IBall>();
    /// <summary>
    /// When true, the crown is updated only while the facade reports GameState.Game. When false, it
    /// is updated every frame whatever the game state.
    /// </summary>
    private bool mIsTake = true;

    public IBall playerBall { get { return mPlayer; } }
    public List<IBall> balls { get { return mBalls; } }
    public List<IBall> rankList { get { return mRankList; } }
    public List<IBall> poolList { get { return mPoolList; } }


    public override void Update()
    {
        if (!mIsTake || GameFacade.Instance.gameState == GameState.Game)
        {
            BallTakeTheLead();
        }
        UpdateBall();
        UpdateRemoveBall();
    }


    /// <summary>
    /// 设置物理
    /// </summary>
    public override void FixedUpdate()
    {
        FixedUpdateBall();
    }


    /// <summary>
    /// 更新Ball
    /// </summary>
    private void UpdateBall()
    {
        foreach (var item in mBalls)
        {
            // Each ball's own Update decides whether to act; AIerBall, for example, returns unless
            // its state is Game.
            item.Update();
        }
    }

    /// <summary>
    /// 更新Ball
    /// </summary>
    private void FixedUpdateBall()
    {
        foreach (var item in mBalls)
        {
            item.FixedUpdate();
        }
    }

    /// <summary>
    /// 设置玩家
    /// </summary>
    public void SetPlayer(IBall ball)
    {
        mPlayer = ball;
    }


    /// <summary>
    /// 设置玩家速度
    /// </summary>
    public void SetPlayerSpeed()
    {
        // Each speed-up time adds 5 percent, capped at 10 percent: 1 time gives speed × 1.05, and
        // 2 or more give × 1.1. Each call multiplies the current speed again, so calling it twice
        // compounds the bonus.
        int index = GameFacade.Instance.GetCurrentSpeedUpTimes();
        if (index > 0)
        {
            float speed = 0.05f * index;
            speed = Mathf.Clamp(speed, 0, 0.1f);
            mPlayer.speed *= 1 + speed;
        }
    }



    /// <summary>
    /// 添加球
    /// </summary>
    public void AddBall(IBall ball)
    {
        // The same ball goes into both lists. mPoolList keeps it after death removes it from
        // mBalls, so recycling still reaches every ball ever added.
        mBalls.Add(ball);
        mPoolList.Add(ball);
    }

    /// <summary>
    /// 添加排行榜球
    /// </summary>
    public void AddRankBall(IBall ball)
    {
        mRankList.Add(ball);
    }


    /// <summary>
    /// 清空列表
    /// </summary>
    public void ClearBall()
    {
        mRankList.Clear();
        mBalls.Clear();
        mPoolList.Clear();
    }


    /// <summary>
    /// 回收球
    /// </summary>
    public void RecycleAllBall()
    {
        mFacade.Log("球对象池回收");

        // Iterates the pool list rather than mBalls, so dead balls are recycled too. The lists
        // themselves are left as they are; ClearBall empties them.
        foreach (var item in poolList)
        {
            BallPool.Instance.AddBall(item.gameObject);
            EffectPool.Instance.AddEffect(EffectType.Line, item.monoAttr.lineGo);
        }
    }

    /// <summary>
    /// 游戏Ball排行榜
    /// </summary>
    /// <returns>排好序的列表</returns>
    public List<IBall> GameBallRankList()
    {
        // The sort reorders the live ball list in place, with the greatest progress first.
        mBalls.Sort(SortList);
        return mBalls;
    }

    /// <summary>
    /// 玩家位置
    /// </summary>
    public Vector3 GetPlayerPosition()
    {
        return mPlayer.position;
    }

    /// <summary>
    /// 得到玩家金币数
    /// </summary>
    public int GetPlayerGoldCount()
    {
        return mPlayer.pAttr.goldCount;
    }


    /// <summary>
    /// 设置游戏名字
    /// </summary>
    public void SetPlayerName(string name)
    {
        mPlayer.name = name;
    }


    /// <summary>
    /// 设置你显示
    /// </summary>
    public void SetPlayerYourShow(bool bl)
    {
        mPlayer.monoAttr.nameCanvas.SetActive(bl);
    }


    /// <summary>
    /// 设置游戏球对象
    /// </summary>
    public void SetPlayerShow(bool bl)
    {
        mPlayer.gameObject.SetActive(bl);
    }

    /// <summary>
    /// 设置玩家皮肤
    /// </summary>
    public void SetPlayerSkin(int index)
    {
        mPlayer.SetPlayerSkin(index);
    }

    /// <summary>
    /// 玩家到终点的路程
    /// </summary>
    public float PlayerToEndDistance()
    {
        // The result is 1 at the finish, 0 at the same distance from the finish as the origin, and
        // negative farther away. mPlayer must already be set.
        return BallToEndDistance(playerBall);
    }

    /// <summary>
    /// 设置是否更新统帅
    /// </summary>
    public void SetIsUpdateBallTakeTheLead(bool bl)
    {
        mIsTake = bl;
    }


    /// <summary>
    /// 球的领导者
    /// </summary>
    private void BallTakeTheLead()
    {
        // Keeps the ball with the smallest straight-line distance to EndPos. The strict comparison
        // keeps the earlier ball on a tie. With no balls, temp stays null and no crown changes.
        IBall temp = null;
        float tempFloat = 0f;
        foreach (var item in mBalls)
        {
            float f = Vector3.Distance(GameDatas.EndPos, item.position);
            if (temp != null)
            {
                if (tempFloat > f)
                {
                    tempFloat = f;
                    temp = item;
                }
            }
            else
            {
                tempFloat = f;
                temp = item;
            }
        }
        // Exactly one ball gets the crown and every other ball loses it on each pass, so the crown
        // never stays on a former leader.
        foreach (var item in mBalls)
        {
            if (item == temp)
            {
                item.SetCrown(true);
            }
            else
            {
                item.SetCrown(false);
            }
        }
    }

    /// <summary>
    /// 更新并移除球
    /// </summary>
    private void UpdateRemoveBall()
    {
        foreach (var item in balls)
        {
            // Removes only the first dead ball found and returns at once, so the foreach never
            // continues over the changed list. Several deaths in one frame are cleared over
            // several frames.
            if (item.pAttr.ballState == BallState.Die)
            {
                balls.Remove(item);
                return;
            }
        }
    }

    /// <summary>
    /// 球到终点的路程
    /// </summary>
    private float BallToEndDistance(IBall ball)
    {
        //起点到终点
        float a = Vector3.Distance(Vector3.zero, GameDatas.EndPos);
        //球到终点
        float b = Vector3.Distance(ball.position, GameDatas.EndPos);
        // This is the fraction of the start-to-end distance covered, with the origin as the start.
        // For example, if EndPos is 100 units from the origin and the ball is 25 from it, the
        // result is 1 - 25/100 = 0.75.
        return 1 - b / a;
    }

    /// <summary>
    /// 排序方法
    /// </summary>
    private int SortList(IBall a, IBall b)
    {
        // Returns 1 when a has less progress, so the sort is descending: a ball at 0.8 is placed
        // before one at 0.5. Equal progress returns 0.
        if (BallToEndDistance(a) < BallToEndDistance(b))
        {
            return 1;
        }
        else if (BallToEndDistance(a) > BallToEndDistance(b))
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

}
