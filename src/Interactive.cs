using UnityEngine;

/// <summary>
/// Something the player or a script can act on.
/// </summary>
public abstract class Interactive : MonoBehaviour
{
    protected virtual void Start()
    {
    }

    public abstract void Action();
}
