/*
 * Closes the doors when the player walks out of this trigger under a level-start elevator, then
 * disables the trigger.
 */
using UnityEngine;

public class ElevatorTrigger : MonoBehaviour {
    public I_Door doors;
	void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player") && transform.parent.GetComponent<ElevatorController>().elevatorType == ElevatorController.ElevatorType.levelStart)
        {
            doors.Close();
            GetComponent<Collider>().enabled = false;
        }
    }
}
