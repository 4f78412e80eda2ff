using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs at most one queued action per frame on the main thread, which spreads heavy work across
/// frames.
/// </summary>
public class Queueable : MonoBehaviour {
    public Queue<Action> TaskQueue = new Queue<Action>();
    private object _queueLock = new object();

/// <summary>
/// add a task to queue
/// </summary>
/// <param name="loader">a function which every time return a new request</param>
    public void ScheduleTask(Action loader){
        lock (_queueLock){
            // The queue is capped at 100, and any task scheduled past that is dropped silently.
            if (TaskQueue.Count < 100){
                TaskQueue.Enqueue(loader);
            }
        }
    }

    void Update(){
        lock (_queueLock){
            if (TaskQueue.Count > 0){
                // The action runs while the lock is held, so if it calls ScheduleTask on the same
                // thread, the lock lets it re-enter.
                TaskQueue.Dequeue()();
            }
        }
    }
}
