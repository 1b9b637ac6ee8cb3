/*
 * Moves the object along a list of waypoints with a NavMeshAgent, run by a small state machine,
 * and kills the player on trigger contact. Update alternates between initialize, which picks the
 * next waypoint by navigation mode, sends the agent there and restarts the audio, and follow,
 * which waits for arrival; stop only silences the audio. OnPause and OnResume stop and resume the
 * agent and hold the machine in initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Bot : MonoBehaviour, IGameLifecycle
{
    public enum NavigationMode { once, loop, pingpong }
    public enum BotType { passive, agresive }
    private enum BotState { initialize, follow, chase, flee, stop }
    public BotType botType;
    public NavigationMode navigationMode;
    public List<Transform> positions;
    private AudioSource audio;
    private Vector3 nextPos;
    private NavMeshAgent agent;
    private int currentIndex;
    private BotState state;
    private bool pause;

    /// <summary>
    /// Step added to currentIndex after each waypoint; pingpong flips it to -1 at the list's end
    /// and back to 1 at its start.
    /// </summary>
    private int indexChange = 1;

    // Use this for initialization
    void Awake()
    {
        audio = GetComponent<AudioSource>();
        agent = GetComponent<NavMeshAgent>();
        // Needs at least one waypoint; positions[0] is sent here and again on the first pass
        // through initialize.
        agent.SetDestination(positions[0].position);
        nextPos = transform.position;
        GetComponent<Animation>()["theyseemerollintheyhatin"].speed = 0.333f;
    }
    void Start()
    {
        state = BotState.initialize;
    }

    // Update is called once per frame
    void Update()
    {
        switch (state)
        {
            case BotState.initialize:
                if (pause) break;
                // currentIndex already points past the waypoint just handed out, so reaching Count
                // means the last one was used. In pingpong with three points, index 3 becomes 2
                // with a step of -1, so the next target is positions[2] and the cursor moves to 1.
                if (currentIndex == positions.Count)
                {
                    if (navigationMode == NavigationMode.once)
                    {
                        state = BotState.stop;
                        break;
                    }
                    else if (navigationMode == NavigationMode.loop)
                    {
                        currentIndex = 0;
                    }
                    else if (navigationMode == NavigationMode.pingpong)
                    {
                        currentIndex--;
                        indexChange = -1;
                    }
                }
                else if (navigationMode == NavigationMode.pingpong)
                {
                    if (indexChange == -1 && currentIndex == -1)
                    {
                        currentIndex = 0;
                        indexChange = 1;
                    }
                }
                agent.SetDestination(positions[currentIndex].position);
                currentIndex += indexChange;
                state = BotState.follow;
                audio.Play();
                break;
            case BotState.follow:
                if (agent.remainingDistance <= agent.stoppingDistance)
                {
                    // Arrival needs the distance check and also either no path left or zero
                    // velocity before a new waypoint is chosen.
                    if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
                    {
                        state = BotState.initialize;
                    }
                }
                break;
            case BotState.chase:
                if (botType == BotType.passive) break;
                break;
            case BotState.flee:
                break;
            case BotState.stop:
                audio.Stop();
                break;
            default:
                break;
        }
    }
    private void OnTriggerEnter(Collider col)
    {
        if (!col.CompareTag("Player")) return;
        GameManager.Instance.Die(); //death

    }
    public void OnPause()
    {
        this.pause = true;
        agent.Stop();
    }
    public void OnResume()
    {
        this.pause = false;
        agent.Resume();
    }
}
