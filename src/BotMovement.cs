/*
 * Moves a Rigidbody toward the player when the player is within followDistance and inside its view
 * cone, turning only around the vertical axis. Each physics step CheckForHoles casts rays from the
 * first child to stop at ledges or obstacles, and kills the player if caught directly in front.
 */
using System;
using UnityEngine;

public class BotMovement : MonoBehaviour {

    private Rigidbody rb;
    private Transform player;
    private Transform raycastOrigin;

    public float followDistance = 20f;
    public float speed = 0.5f;
    public float fieldOfView = 100f;

    private bool canWalk = true;
	// Use this for initialization
	void Start ()
    {
        rb = GetComponent<Rigidbody>();
        player = GameObject.Find("Player").transform;
        raycastOrigin = transform.GetChild(0);
        // The Range child is scaled to the follow diameter, 40 units for the default of 20.
        transform.FindChild("Range").localScale = new Vector3(followDistance*2f, followDistance*2f, 1);
    }
	
	// Update is called once per frame
	void FixedUpdate ()
    {

        if(Vector3.Distance(transform.position, player.position) <= followDistance)
        {
            if (IsPlayerInFieldOfView())
            {
                transform.LookAt(player);
                // Keeps only the yaw from LookAt so the body stays upright when the player is
                // higher or lower.
                transform.rotation = Quaternion.Euler(new Vector3(0f, transform.rotation.eulerAngles.y, 0f));
                CheckForHoles();
                if (canWalk)
                    rb.MovePosition(transform.position + transform.forward * Time.deltaTime * speed);
            }
            
        }

	}

    void CheckForHoles()
    {
        RaycastHit hit;
        // A downward ray of length 1 that hits nothing counts as a hole; the forward ray reaches
        // only 0.2 units.
        Ray ray = new Ray(raycastOrigin.position, Vector3.up * -1);
        Ray checkKill = new Ray(raycastOrigin.position, raycastOrigin.forward);

        if (!Physics.Raycast(ray, 1)) //no ground under bot, stop
        {
            canWalk = false;
        }
        else if (Physics.Raycast(checkKill, out hit, .2f))
        {
            canWalk = false;
            if (hit.collider.CompareTag("Player"))
            {
                GameManager.Instance.Die(); //if player is between, kill him
            }
        }
        else
        {
            canWalk = true;
        }
    }

    float GetPlayerVisionAngle()
    {
        Vector3 direction = new Vector3(player.position.x, transform.position.y, player.position.z);
        return Vector3.Angle(direction - transform.position, transform.forward);
    }

    bool IsPlayerInFieldOfView()
    {
        // Vector3.Angle is never negative, so the lower bound always holds; with fieldOfView 100
        // the player must be within 50 degrees of forward.
        if(GetPlayerVisionAngle() >= -fieldOfView/2f && GetPlayerVisionAngle() <= fieldOfView/2f)
        {
            return true;
        }
        return false;
        
    }
}
