/*
 * Timer driven by the engine's clock: AddTimeTask queues a callback after a delay, repeated count
 * times (0 repeats forever); Update runs the tasks that are due. GetNowTime gives the real time as a
 * stamp of Unix seconds, and TimeStampToDateTime turns such a stamp back into a local time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PEUtils
{
    public class PETimer
    {
        private int mTid;
        private List<PETimeTask> mTaskList = new List<PETimeTask>();
        private List<PETimeTask> mTmpList = new List<PETimeTask>();

        /// <summary>
        /// 添加定时任务
        /// </summary>
        public int AddTimeTask(Action callback, double delay, PETimeUnit timeUnit = PETimeUnit.Millisecond, int count = 1)
        {
            switch (timeUnit)
            {
                case PETimeUnit.Second:
                    delay *= 1000;
                    break;
                case PETimeUnit.Minute:
                    delay *= 1000 * 60;
                    break;
                case PETimeUnit.Hour:
                    delay *= 1000 * 60 * 60;
                    break;
                case PETimeUnit.Day:
                    delay *= 1000 * 60 * 60 * 24;
                    break;
            }
            mTid++;
            mTmpList.Add(new PETimeTask(mTid, callback, GetEngineTime() + delay, delay, count));
            return mTid;
        }

        /// <summary>
        /// 每帧检测到时的任务
        /// </summary>
        public void Update()
        {
            mTaskList.AddRange(mTmpList);
            mTmpList.Clear();
            double now = GetEngineTime();
            for (int i = 0; i < mTaskList.Count; i++)
            {
                PETimeTask task = mTaskList[i];
                if (now < task.destTime)
                {
                    continue;
                }
                if (task.count == 1)
                {
                    mTaskList.RemoveAt(i);
                    i--;
                }
                else
                {
                    if (task.count != 0)
                    {
                        task.count--;
                    }
                    task.destTime += task.delay;
                }
                task.callback?.Invoke();
            }
        }

        /// <summary>
        /// 当前真实时间戳（秒）
        /// </summary>
        public string GetNowTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
        }

        /// <summary>
        /// 时间戳转本地时间
        /// </summary>
        public DateTime TimeStampToDateTime(string timeStamp)
        {
            return DateTimeOffset.FromUnixTimeSeconds(long.Parse(timeStamp)).LocalDateTime;
        }

        private double GetEngineTime()
        {
            return Time.time * 1000d;
        }
    }
}
