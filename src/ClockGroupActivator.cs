/*
 * Alternately waits time1 and time2 seconds and, at the end of each wait, calls Action on every
 * laser group under this object; while paused the clock stops counting.
 */
using UnityEngine;
using System;

public class ClockGroupActivator : MonoBehaviour, IGameLifecycle
{
    private bool pause;
    private float clock;
    public float time1 = 2f;
    public float time2 = 2f;
    private bool phase = true;

    // Update is called once per frame
    void Update () {
		// Checked before the increment, so activation happens the frame after the clock crosses
		// its threshold.
		if ((phase && clock >= time1) || (!phase && clock >= time2))
        {
            Activate();
            phase = !phase;
            clock = 0;
        }
        if(!pause)clock += Time.deltaTime;
    }
    void Activate()
    {
        I_LaserGroup[] lasers = GetComponentsInChildren<I_LaserGroup>();
        foreach (I_LaserGroup l in lasers)
        {
            l.Action();
        }
    }
    public void OnPause()
    {
        pause = true;
    }
    public void OnResume()
    {
        pause = false;
    }
}
