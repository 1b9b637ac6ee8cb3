using UnityEngine;

/// <summary>
/// Fired by a turret, it flies along its forward and kills the player it touches.
/// </summary>
public class LaserBullet : MonoBehaviour
{
    public float speed = 10f;
    private bool fired;

    public void Fire()
    {
        fired = true;
    }

    void Update()
    {
        if (fired) transform.position = transform.position + transform.forward * speed * Time.deltaTime;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player")) GameManager.Instance.Die();
        else Destroy(gameObject);
    }
}
