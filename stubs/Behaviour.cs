// Stand-in for Unity's MonoBehaviour and coroutines: Awake/OnEnable/OnDisable/OnDestroy as the
// object's state changes, Invoke, StartCoroutine with WaitForSeconds, nested coroutines and print.
// The per-frame messages (Start, Update...) are sent by Engine.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;
        internal bool mOnCalled;

        public static void print(object message) { Debug.Log(message); }

        /// <summary>
        /// The due time comes from Engine.sTime, which Time.timeScale never changes. So a scale of
        /// 0 does not hold the call back here, as it does in Unity.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.sInvokes.Add(new Engine.Invocation { mOwner = this, mName = methodName, mTime = Engine.sTime + time });
        }

        public void CancelInvoke() { Engine.sInvokes.RemoveAll(i => ReferenceEquals(i.mOwner, this)); }
        public void CancelInvoke(string methodName) { Engine.sInvokes.RemoveAll(i => ReferenceEquals(i.mOwner, this) && i.mName == methodName); }
        public bool IsInvoking(string methodName) { return Engine.sInvokes.Exists(i => ReferenceEquals(i.mOwner, this) && i.mName == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Engine.sCoroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.mDone = true;
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.sCoroutines)
            {
                if (c.mRoutine == routine)
                {
                    c.mDone = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.sCoroutines)
            {
                if (ReferenceEquals(c.mOwner, this))
                {
                    c.mDone = true;
                }
            }
        }

        internal override void Refresh()
        {
            if (mDestroyed)
            {
                return;
            }
            bool active = gameObject.activeInHierarchy;
            if (active && !mAwoken)
            {
                mAwoken = true;
                Engine.Call(this, "Awake", null);
                active = !mDestroyed && gameObject.activeInHierarchy;
            }
            bool on = active && mEnabled;
            if (on != mOnCalled)
            {
                mOnCalled = on;
                Engine.Call(this, on ? "OnEnable" : "OnDisable", null);
            }
            if (!active)
            {
                StopAllCoroutines();
            }
        }

        internal override void OnDestroying()
        {
            if (mOnCalled)
            {
                mOnCalled = false;
                Engine.Call(this, "OnDisable", null);
            }
            if (mAwoken)
            {
                Engine.Call(this, "OnDestroy", null);
            }
            StopAllCoroutines();
            CancelInvoke();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    // A running coroutine; it waits on what it last yielded (null: next frame, WaitForSeconds,
    // another coroutine or IEnumerator: until that one ends).
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal bool mDone;
        private object mWait;
        private double mUntil;
        private int mFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            mOwner = owner;
            mRoutine = routine;
        }

        internal bool Ready()
        {
            if (mWait is Coroutine c)
            {
                return c.mDone;
            }
            if (mWait is WaitForSeconds)
            {
                // The wait counts simulated frame time and ignores Time.timeScale, unlike Unity,
                // where WaitForSeconds follows scaled time.
                return Engine.sTime + 1e-6 >= mUntil;
            }
            return Engine.frameCount > mFrame;
        }

        internal void Advance()
        {
            try
            {
                if (!mRoutine.MoveNext())
                {
                    mDone = true;
                    return;
                }
            }
            catch (Exception e)
            {
                mDone = true;
                Debug.LogException(e);
                return;
            }
            object y = mRoutine.Current;
            mFrame = Engine.frameCount;
            if (y is WaitForSeconds w)
            {
                mUntil = Engine.sTime + w.mSeconds;
            }
            else if (y is IEnumerator nested)
            {
                y = mOwner.StartCoroutine(nested);
            }
            mWait = y;
        }
    }
}
