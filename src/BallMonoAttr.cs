/*
 * Gathers references to the scene objects and components that make up one ball. These are child
 * objects found by name under the ball's GameObject, its Rigidbody and AudioSource, the particle
 * systems for speed and drift effects, and a LineRenderer object taken from EffectPool. All
 * lookups run once, in the constructor, so the ball prefab must already contain every named child
 * when the ball is built. The drift particles are stopped right after the lookups.
 */
using UnityEngine;
using UnityEngine.UI;

    public class BallMonoAttr
    {
        private IBall mBall;
        private GameObject mGo;
        public BallMonoAttr(IBall ball)
        {
            mBall = ball;
            Init();
        }
        /// <summary>
        /// 车轮
        /// </summary>
        public GameObject Wheel { get; private set; }
        /// <summary>
        /// 中间
        /// </summary>
        public GameObject Mid { get; private set; }
        /// <summary>
        /// 刚体
        /// </summary>
        public Rigidbody rigidbody { get; private set; }
        /// <summary>
        /// Mid的材质
        /// </summary>
        public Material midMaterial { get; private set; }
        /// <summary>
        /// 碰撞体
        /// </summary>
        public CapsuleCollider capsuleCollider { get; private set; }
        /// <summary>
        /// 名字画布
        /// </summary>
        public GameObject nameCanvas { get; private set; }
        /// <summary>
        /// 你
        /// </summary>
        public GameObject your { get; private set; }
        /// <summary>
        /// 皇冠
        /// </summary>
        public GameObject crown { get; private set; }
        /// <summary>
        ///  名字
        /// </summary>
        public Text nameTxt { get; private set; }
        /// <summary>
        /// 线物体
        /// </summary>
        public GameObject lineGo { get; set; }
        /// <summary>
        /// 线组件
        /// </summary>
        public LineRenderer line { get; private set; }
        /// <summary>
        /// 音频
        /// </summary>
        public AudioSource audioSource { get; private set; }
        /// <summary>
        /// 加速粒子
        /// </summary>
        public ParticleSystem speedUpPar { get; private set; }
        /// <summary>
        /// 加速光粒子
        /// </summary>
        public ParticleSystem speedUpLightPar { get; private set; }
        /// <summary>
        /// 减速粒子
        /// </summary>
        public ParticleSystem speedDownPar { get; private set; }
        /// <summary>
        /// 漂移粒子
        /// </summary>
        public ParticleSystem driftPar { get; private set; }
        private void Init()
        {
            // mGo must be set before InitComponent, because every lookup searches under it.
            mGo = mBall.gameObject;
            InitComponent();
            // Stopping the drift particles makes the drift effect start off; the other particle
            // systems are left as they were.
            driftPar.Stop();
        }


        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitComponent()
        {
            Wheel = MonoTools.FindGoByParent(mGo, "Wheel");
            Mid = MonoTools.FindGoByParent(mGo, "Mid");
            rigidbody = mGo.GetComponent<Rigidbody>();
            // Reading Renderer.material gives this renderer its own material instance, so changes
            // to midMaterial affect only this ball.
            midMaterial = MonoTools.FindGoByParent(mGo, "Mid").GetComponent<Renderer>().material;
            // The collider is taken from the Wheel child, not from the root object.
            capsuleCollider = MonoTools.FindGoByParent(mGo, "Wheel").GetComponent<CapsuleCollider>();
            nameCanvas = MonoTools.FindGoByParent(mGo, "NameCanvas");
            // Your and nameTxt are looked up under nameCanvas with FindHideGoByParent, while the
            // other children use FindGoByParent.
            your = MonoTools.FindHideGoByParent(nameCanvas, "Your");
            nameTxt = MonoTools.FindHideGoByParent(nameCanvas, "nameTxt").GetComponent<Text>();
            crown = MonoTools.FindGoByParent(mGo, "Crown_R");
            // The line object comes from EffectPool and is reparented under GameDatas.EffectPar,
            // so it does not follow the ball's transform. BallSystem.RecycleAllBall returns it to
            // the pool. Its public setter lets outside code replace it.
            lineGo = EffectPool.Instance.GetEffect(EffectType.Line);
            lineGo.transform.SetParent(GameDatas.EffectPar);
            line = lineGo.GetComponent<LineRenderer>();
            audioSource = mGo.GetComponent<AudioSource>();
            speedUpPar = MonoTools.FindGoByParent(mGo, "SpeedUp").GetComponent<ParticleSystem>();
            speedUpLightPar = MonoTools.FindGoByParent(mGo, "SpeedUpLight").GetComponent<ParticleSystem>();
            speedDownPar = MonoTools.FindGoByParent(mGo, "SpeedDown").GetComponent<ParticleSystem>();
            driftPar = MonoTools.FindGoByParent(mGo, "Drift").GetComponent<ParticleSystem>();
        }

    }
