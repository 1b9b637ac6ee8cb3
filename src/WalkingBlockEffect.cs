/*
 * Drives a block that fades its two child renderers in when the player touches it, stays shown
 * while contact lasts, and fades out once contact stops. appear and disappear are the fade phases,
 * and activated lasts from first touch until the fade-out ends, which IsPerformingAction reports.
 */
using UnityEngine;

public class WalkingBlockEffect : MonoBehaviour {
	private float fadeEndTime, idleEndTime;
	private bool activated, appear, disappear, performingAction;
	private MeshRenderer mr1, mr2;
	private float timeToAppear = 0.1f;
	private float timeToDisappear = 0.75f;
	private float idleTime = 0.2f;
	private Color baseColor;


	void Awake () {
		// The object needs at least two children, each with a MeshRenderer.
		mr1 = this.transform.GetChild(0).GetComponent<MeshRenderer>();
		mr2 = this.transform.GetChild(1).GetComponent<MeshRenderer>();
        baseColor = mr1.material.color;
        SetTextureAlpha(0);
	}
	
	void Update () {
		if(appear){
			performingAction = true;
            if (Time.time <= fadeEndTime)
            {
                // Alpha equals 1 minus the time left, so over the 0.1 s window it runs from about
                // 0.9 to 1.
                SetTextureAlpha(Mathf.Lerp(1, 0, fadeEndTime - Time.time));
            }
            else
                appear = false;		
		}
		else if(disappear) {
			performingAction = true;
            if (Time.time <= fadeEndTime)
            {
                // Alpha equals the time left, clamped to 1, so over 0.75 s it falls from 0.75 to
                // 0.
                SetTextureAlpha(Mathf.Lerp(0, 1, fadeEndTime - Time.time));
            }
            else
            {
                disappear = false;
                activated = false;
            }
		}
		else {
			// OnCollisionStay keeps pushing idleEndTime ahead, so the fade-out starts only after
			// 0.2 s without contact.
			if(activated && idleEndTime <= Time.time){
				disappear = true;
				fadeEndTime = Time.time + timeToDisappear;
			}
			performingAction = false;
		}
	}

    private void SetTextureAlpha(float a)
    {
        mr1.material.color = new Color(baseColor.r, baseColor.g, baseColor.b, a);
        mr2.material.color = new Color(baseColor.r, baseColor.g, baseColor.b, a);
    }

	void OnCollisionEnter(Collision col){
		if(col.collider.CompareTag("Player")){
			activated = true;
			// A new touch cancels a fade-out that is under way and starts the fade-in again.
			disappear = false;
			fadeEndTime = Time.time + timeToAppear;
			idleEndTime = Time.time + idleTime;
			appear = true;
        }
	}

	void OnCollisionStay(Collision col){
		if(col.collider.CompareTag("Player")){
			idleEndTime = Time.time + idleTime;
		}
	}

	void OnCollisionExit(Collision col){

	}

	public void SetPosition(Vector3 position){
		this.transform.position = position;
        // Only the alpha is reset here; the phase flags keep their values.
        SetTextureAlpha(0);
	}

	public bool IsPerformingAction(){
		// Stays true while activated, even during idle contact between the two fades.
		return performingAction | activated;
	}

	public bool ComparePosition(Vector3 position){
		// Unity's Vector3 == allows tiny floating-point differences, so nearly equal positions
		// match.
		if(position == this.transform.position){
			return true;
		}
		return false;
	}
}
