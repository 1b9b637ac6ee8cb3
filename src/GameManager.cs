using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Restarts and loads levels, and pauses the game with Escape.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    private bool pause;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape)) return;
        pause = !pause;
        foreach (MonoBehaviour m in FindObjectsOfType<MonoBehaviour>())
        {
            IGameLifecycle lifecycle = m as IGameLifecycle;
            if (lifecycle == null) continue;
            if (pause) lifecycle.OnPause();
            else lifecycle.OnResume();
        }
    }

    /// <summary>
    /// The level restarts; a speedrun clock is told first.
    /// </summary>
    public void Die()
    {
        GameObject speedrun = GameObject.FindGameObjectWithTag("Speedrun");
        if (speedrun) speedrun.GetComponent<SpeedrunClock>().RestartingLevel();
        LoadLevel(SceneManager.GetActiveScene().buildIndex);
    }

    public void LoadLevel(int index)
    {
        SceneManager.LoadScene(index);
    }
}
