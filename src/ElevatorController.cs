/*
 * Runs the elevators that begin a level, end it, or lead out of level select, opening and closing
 * their doors and loading the next scene. A start elevator places the player from the offsets
 * GameSettings holds and opens its door; end and select elevators close once the player has stood
 * on them for timeToClose seconds, then LeaveWhenDoorsClosed polls the door animation and loads a
 * level. ChangeLevel stores the player's pose relative to the elevator before loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ElevatorController : Interactive
{
    public enum ElevatorType { levelStart, levelEnd, levelSelect };
    public ElevatorType elevatorType;
    public I_Door door;
    public SpriteRenderer doorLogo;
    public GameObject canvas;
    /// <summary>
    /// Tracks whether this class last opened or closed the door; Action toggles it.
    /// </summary>
    bool open;

    float currentTime;
    float timeToClose = 1f;

    void Awake()
    {
        if(elevatorType == ElevatorType.levelStart)
        {
            Transform player = GameObject.FindGameObjectWithTag("Player").transform;
            // TransformPoint turns the stored offsets into world points relative to this
            // elevator's position, rotation and scale.
            player.position = transform.TransformPoint(GameSettings.GetPlayerPosition());
            Vector3 targetPosition = transform.TransformPoint(GameSettings.GetPlayerTarget());
            player.GetComponent<PlayerController>().LookAt(targetPosition, GameSettings.GetCameraRotation());

        }
    }
    protected override void Start()
    {
        base.Start();
        if(elevatorType == ElevatorType.levelStart)
        {
            door.Action();
            doorLogo.color = Color.grey;
        }
        if(elevatorType == ElevatorType.levelSelect)
        {
            doorLogo.color = Color.red;
        }
    }
    public override void Action()
    {
        
        if (open == false)
        {
            door.Action();
            open = true;
        }
        else
        {
            door.Close();
            open = false;
        }

    }
    void OnCollisionStay(Collision col)
    {
        if (elevatorType != ElevatorType.levelStart && col.collider.CompareTag("Player"))
        {
            // Time is summed only while the player touches the elevator; with timeToClose 1 the
            // doors close after about a second of standing.
            currentTime += Time.deltaTime;
            if(currentTime >= timeToClose)
            {
                CloseTheDoors();
            }
        }

    }
    void OnCollisionExit(Collision col)
    {
        // Stepping off restarts the count, so the doors wait a full timeToClose from the return.
        if (col.collider.CompareTag("Player")) currentTime = 0;
    }
    void CloseTheDoors()
    {
        if (open == true)
        {
            Action();
            StartCoroutine(LeaveWhenDoorsClosed());
        }
    }

    IEnumerator LeaveWhenDoorsClosed()
    {
        yield return new WaitForEndOfFrame();
        // Checks once per frame end until the door animation stops, so the level loads only after
        // the doors finish closing.
        if(door.GetComponent<Animation>().isPlaying == false)
        {
            if (elevatorType == ElevatorType.levelEnd)
            {
                if (GameObject.FindGameObjectWithTag("Speedrun") == false) //if not speedrun
                {
                    // Finishing build index 5 stores 4, and a select elevator later loads 4 + 2 =
                    // 6.
                    GameSettings.SetLastCompletedLevel(SceneManager.GetActiveScene().buildIndex - 1);
                    ChangeLevel(SceneManager.GetActiveScene().buildIndex + 1);
                }
                else
                {
                    SpeedrunClock clock = GameObject.FindGameObjectWithTag("Speedrun").GetComponent<SpeedrunClock>();
                    string newTime = clock.Stop();
                    GameSettings.SetSpeedrun(SceneManager.GetActiveScene(), newTime);

                    GameManager.Instance.LoadLevel(0);
                    StopAllCoroutines();
                }
            }
            else
            {
                ChangeLevel(GameSettings.GetLastCompletedLevel() + 2);
                StopAllCoroutines();
            }
        }
        else
        {
            StartCoroutine(LeaveWhenDoorsClosed());
        }
        
    }

    public void ChangeLevel(int index)
    {
        // InverseTransformDirection rotates the world offsets into this elevator's frame without
        // scaling them.
        Vector3 blockPosition = transform.InverseTransformDirection(GameObject.FindGameObjectWithTag("Player").transform.position - transform.position);
        Vector3 targetPosition = transform.InverseTransformDirection(GameObject.FindGameObjectWithTag("Player").transform.GetChild(0).GetChild(0).position - transform.position);
        GameSettings.SetPlayerPosition(blockPosition, GameObject.FindGameObjectWithTag("Player").transform.GetChild(0).localEulerAngles.x, targetPosition);
        GameManager.Instance.LoadLevel(index);
    }


    
}
