using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persists across scene loads so the music carries through elevator rides.
/// </summary>
public class ElevatorMusic : MonoBehaviour {

    AudioSource audio;
    bool stayAtPlayerPosition;

    bool destroyInMenu;
    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        audio = GetComponent<AudioSource>();
    }
    void OnLevelWasLoaded(int level)
    {
        // Loading build index 15 removes it.
        if (level == 15) Destroy(gameObject);
        // On index 1 it follows the player. Above 1 it sits one unit above the start elevator.
        // Either way, a later load of index 0 destroys it.
        if(level == 1)
        {
            stayAtPlayerPosition = true;
            if (!destroyInMenu)
            {
                destroyInMenu = true;
            }
        }
        else if (level > 1)
        {
            stayAtPlayerPosition = false;
            foreach (ElevatorController e in FindObjectsOfType<ElevatorController>())
            {
                if (e.elevatorType == ElevatorController.ElevatorType.levelStart)
                {
                    transform.position = e.transform.position + Vector3.up;
                }
            }
            if (!destroyInMenu)
            {
                destroyInMenu = true;
            }
        }
        else if(level == 0 && destroyInMenu)
        {
            Destroy(gameObject);
        }
        
    }

    // Update is called once per frame
    void Update () {
        if (stayAtPlayerPosition)
        {
            transform.position = PlayerController.Instance.transform.position;
        }
        // Past index 1, it destroys itself once the player is beyond the source's maxDistance.
        if (SceneManager.GetActiveScene().buildIndex > 1 && Vector3.Distance(transform.position, PlayerController.Instance.transform.position) > audio.maxDistance)
            //if sound is muted and any activated elevator is farther than what is allowed -- this way music will stop on levels with no elevators
        {
            Destroy(gameObject);
        }

        //if level activated is beyond some distance -> destroy this -> sound wrongly interupts if activated far from player
    }
}
