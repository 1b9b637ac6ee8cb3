using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    public static HUD Instance;
    // Hidden until a speedrun sets it up.
    public Text timer;

    void Awake()
    {
        Instance = this;
    }

    public Text SetUpTimer()
    {
        timer.gameObject.SetActive(true);
        return timer;
    }
}
