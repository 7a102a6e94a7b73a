/*
 * Loads the nine sound clips a ball uses through ResourceManager.Instance, each looked up by a
 * ResName entry, and exposes them as read-only properties. The constructor calls Init, so every
 * clip is fetched once when the AudioAttr is created and can be used at once. Nothing loads them
 * again later, and only this class can set them. The lookups depend only on the resource names, so
 * every ball gets the same set of clips.
 */
using UnityEngine;

    public class AudioAttr
    {
        private IBall mBall;
        public AudioAttr(IBall ball)
        {
            mBall = ball;
            // Init must run in the constructor because the private setters leave no other way to
            // fill the clips.
            Init();
        }
        /// <summary>
        /// 漂移声音
        /// </summary>
        public AudioClip driftClip { get; private set; }
        /// <summary>
        /// 加速声音
        /// </summary>
        public AudioClip speedUpClip { get; private set; }
        /// <summary>
        /// 吃到金币声音
        /// </summary>
        public AudioClip goldClip { get; private set; }
        /// <summary>
        /// 游戏开始时候倒计时
        /// </summary>
        public AudioClip goOnClip { get; private set; }
        /// <summary>
        /// 游戏开始倒计时数字
        /// </summary>
        public AudioClip goOnRightClip { get; private set; }
        /// <summary>
        /// 游戏开始倒计时数字
        /// </summary>
        public AudioClip goOnLeftClip { get; private set; }
        /// <summary>
        /// 游戏开始倒计时
        /// </summary>
        public AudioClip goOnAIClip { get; private set; }
        /// <summary>
        /// 游戏结束
        /// </summary>
        public AudioClip endOnClip { get; private set; }
        /// <summary>
        /// 球进水死亡
        /// </summary>
        public AudioClip ballDieClip { get; private set; }

        private void Init()
        {
            // Each property only holds whatever GetSoundClip returns for its name. Playing the
            // clips is left to the callers.
            driftClip = ResourceManager.Instance.GetSoundClip(ResName.driftMusic);
            speedUpClip = ResourceManager.Instance.GetSoundClip(ResName.speedUpMusic);
            goldClip = ResourceManager.Instance.GetSoundClip(ResName.goldMusic);
            goOnClip = ResourceManager.Instance.GetSoundClip(ResName.goOnMusic);
            goOnRightClip = ResourceManager.Instance.GetSoundClip(ResName.goOnRightMusic);
            goOnLeftClip = ResourceManager.Instance.GetSoundClip(ResName.goOnLeftMusic);
            goOnAIClip = ResourceManager.Instance.GetSoundClip(ResName.goOnAIMusic);
            endOnClip = ResourceManager.Instance.GetSoundClip(ResName.endOnMusic);
            ballDieClip = ResourceManager.Instance.GetSoundClip(ResName.ballDieMusic);

        }
    }
