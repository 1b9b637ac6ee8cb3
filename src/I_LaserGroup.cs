using UnityEngine;

/// <summary>
/// Its lasers are its child objects.
/// </summary>
public class I_LaserGroup : Interactive
{
    public override void Action()
    {
        foreach (Transform laser in transform)
        {
            laser.gameObject.SetActive(!laser.gameObject.activeSelf);
        }
    }
}
