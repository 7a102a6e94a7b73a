/*
 * Frame-based counterpart of the timed job record: id, callback, target frame, interval in frames
 * and run count, with no logic.
 */
using UnityEngine;
using System;

class PEFrameTask
{
    public int tid;
    public Action callback;
    public int destFrame;
    public int delay;
    public int count;

    public PEFrameTask(int tid, Action callback, int destFrame, int delay, int count)
    {
        this.tid = tid;
        this.callback = callback;
        this.destFrame = destFrame;
        this.delay = delay;
        this.count = count;
    }
}
