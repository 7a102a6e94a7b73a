/*
 * Holds the per-ball gameplay state that other classes read and write: gold count, speed
 * multiplier, road and rotation flags, ball type and state, steering direction, trail line points
 * and the active prop behavior. Building it resets every value to its starting value. It also
 * makes sure the ball's GameObject carries a BallMono and binds that component to this ball. Prop
 * behaviors change addSpeed and ease it back to 1, and AIerBall sets dir.
 */
using System.Collections.Generic;
using UnityEngine;

    public class PrivateAttr
    {
        private IBall mBall;
        private GameObject mGo;
        /// <summary>
        /// 金币数量
        /// </summary>
        public int goldCount { get; set; }
        /// <summary>
        /// 速度
        /// </summary>
        public float addSpeed { get; set; }
        /// <summary>
        /// 是否在路上
        /// </summary>
        public bool isOnRoad { get; set; }
        /// <summary>
        /// 是否旋转
        /// </summary>
        public bool isRotate { get; set; }
        /// <summary>
        /// 球类型
        /// </summary>
        public BallType ballType { get; set; }
        /// <summary>
        /// 球状态
        /// </summary>
        public BallState ballState { get; set; }
        /// <summary>
        /// 方向
        /// </summary>
        public Direction dir { get; set; }
        /// <summary>
        /// 线段坐标
        /// </summary>
        public Vector3[] linePositions { get; set; }
        /// <summary>
        /// 轨迹线坐标点
        /// </summary>
        public List<Vector3> posList { get; set; }
        /// <summary>
        /// 球脚本
        /// </summary>
        public BallMono ballMono { get; private set; }
        /// <summary>
        /// 道具行为
        /// </summary>
        public IBallPropsBehavior ballBehavior { get; set; }
        /// <summary>
        /// X
        /// </summary>
        public float addX;
        /// <summary>
        /// Z
        /// </summary>
        public float addZ;
        /// <summary>
        /// 中值
        /// </summary>
        public float median;
        /// <summary>
        /// 旋转Y
        /// </summary>
        public float rotateY;

        public PrivateAttr(IBall ball)
        {
            mBall = ball;
            Init();
        }
        
        private void Init()
        {
            mGo = mBall.gameObject;
            InitPrivateAttr();
        }

        private void InitPrivateAttr()
        {
            goldCount = 0;
            // 1 is the neutral speed multiplier. The speed-up, slow-down and jump props move it
            // away from 1, and their Update brings it back.
            addSpeed = 1f;
            isOnRoad = false;
            isRotate = true;
            // Balls start in the Start state; AIerBall.Update does nothing until the state becomes
            // Game.
            ballState = BallState.Start;
            dir = Direction.Left;
            // linePositions has LinePosLen slots from the start, while posList only gets that much
            // capacity and begins empty.
            linePositions = new Vector3[GameDatas.LinePosLen];
            posList = new List<Vector3>(GameDatas.LinePosLen);
            ballMono = mGo.GetComponent<BallMono>();
            // An existing BallMono is reused, so a pooled GameObject never gets a second one;
            // either way it is re-initialized with the current ball.
            if (ballMono == null)
            {
                ballMono = mGo.AddComponent<BallMono>();
            }
            ballMono.Init(mBall);
            addX = 1;
            addZ = 0;
            median = GameDatas.Turn;
            rotateY = 0;
        }

    } 
