using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Progress and the player's place in the last elevator, kept in PlayerPrefs.
/// </summary>
public static class GameSettings
{
    // The last level, build index 15, counts as level 14, as a level-end elevator would save it.
    public const int ALL_LEVELS_COMPLETED = 14;

    /// <summary>
    /// The player's offset, look target and camera pitch, local to the elevator they left.
    /// </summary>
    public static void SetPlayerPosition(Vector3 position, float cameraRotation, Vector3 target)
    {
        SetVector("PlayerPosition", position);
        SetVector("PlayerTarget", target);
        PlayerPrefs.SetFloat("CameraRotation", cameraRotation);
    }

    public static Vector3 GetPlayerPosition()
    {
        return GetVector("PlayerPosition", Vector3.zero);
    }

    /// <summary>
    /// With nothing saved, the player looks along the elevator's forward.
    /// </summary>
    public static Vector3 GetPlayerTarget()
    {
        return GetVector("PlayerTarget", Vector3.forward);
    }

    public static float GetCameraRotation()
    {
        return PlayerPrefs.GetFloat("CameraRotation");
    }

    public static int GetLastCompletedLevel()
    {
        return PlayerPrefs.GetInt("LastCompletedLevel");
    }

    public static void SetLastCompletedLevel(int level)
    {
        PlayerPrefs.SetInt("LastCompletedLevel", level);
    }

    public static void SetSpeedrun(Scene scene, string time)
    {
        PlayerPrefs.SetString(scene.name, time);
    }

    static void SetVector(string key, Vector3 v)
    {
        PlayerPrefs.SetFloat(key + "X", v.x);
        PlayerPrefs.SetFloat(key + "Y", v.y);
        PlayerPrefs.SetFloat(key + "Z", v.z);
    }

    static Vector3 GetVector(string key, Vector3 v)
    {
        return new Vector3(PlayerPrefs.GetFloat(key + "X", v.x), PlayerPrefs.GetFloat(key + "Y", v.y), PlayerPrefs.GetFloat(key + "Z", v.z));
    }
}
