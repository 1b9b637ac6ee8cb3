/*
 * Marks a waypoint in the scene view with a red sphere one unit up, joined by a black line.
 */
using UnityEngine;

public class BotPathPoint : MonoBehaviour {

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position + Vector3.up, 0.25f);
        Gizmos.color = Color.black;
        Gizmos.DrawLine(transform.position, transform.position + Vector3.up);

    }
}
