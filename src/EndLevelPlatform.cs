/*
 * Loads the scene at build index nextLevel as soon as the player enters this trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndLevelPlatform : MonoBehaviour {

    public int nextLevel;

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            SceneManager.LoadScene(nextLevel);
        }
    }
}
