using UnityEngine;

/// <summary>
/// On the object named and tagged "Player". Child 0 is the camera pivot, whose pitch is its local x
/// angle; the pivot's child 0 is the look target.
/// </summary>
public class PlayerController : MonoBehaviour, IGameLifecycle
{
    public static PlayerController Instance;
    // A scene that starts without movement, as the intro does, turns it on with EnableMovement.
    public bool movementEnabled = true;
    public float speed = 3f;
    public float reach = 2f;
    private bool pause;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (!movementEnabled || pause) return;
        transform.position = transform.position + (transform.right * Input.GetAxis("Horizontal") + transform.forward * Input.GetAxis("Vertical")) * speed * Time.deltaTime;
        if (Input.GetButtonDown("Action"))
        {
            // Acts on the Interactive the camera looks at within reach.
            Transform pivot = transform.GetChild(0);
            RaycastHit hit;
            if (Physics.Raycast(new Ray(pivot.position, pivot.forward), out hit, reach))
            {
                Interactive interactive = hit.collider.GetComponent<Interactive>();
                if (interactive) interactive.Action();
            }
        }
    }

    /// <summary>
    /// Turns the body to face the target across the ground and sets the camera pitch.
    /// </summary>
    public void LookAt(Vector3 target, float cameraRotation)
    {
        transform.LookAt(new Vector3(target.x, transform.position.y, target.z));
        transform.GetChild(0).localEulerAngles = new Vector3(cameraRotation, 0, 0);
    }

    public void EnableMovement()
    {
        movementEnabled = true;
    }

    public void OnPause()
    {
        pause = true;
    }

    public void OnResume()
    {
        pause = false;
    }
}
