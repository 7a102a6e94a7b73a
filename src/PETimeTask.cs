/*
 * Record for a timed job: id, callback, next fire time, interval and run count, as plain public
 * fields with no logic.
 */
using UnityEngine;
using System;

class PETimeTask
{
    public int tid;
    public Action callback;
    public double destTime;
    public double delay;
    public int count;

    public PETimeTask(int tid, Action callback, double destTime, double delay, int count)
    {
        this.tid = tid;
        this.callback = callback;
        this.destTime = destTime;
        this.delay = delay;
        this.count = count;
    }
}
