/*
 * Each frame, it turns the turret toward the player horizontally and tilts the weapon toward the
 * player's first child. When not paused, and a line from the weapon head first hits a
 * Player-tagged collider, it fires a LaserBullet prefab at most once every rateOfFire seconds.
 */
using UnityEngine;

public class Turret : MonoBehaviour, IGameLifecycle {

	AudioSource audio;
	public Transform turret, weapon, weaponHead;
	float clock;
	bool pause;
	float timeLeft;

	public float rateOfFire = 1;

	void Awake () {
		audio = GetComponent<AudioSource> ();
	}

	void Update () {
		//Reset turret rotation
		Vector3 lookDirection = new Vector3 (PlayerController.Instance.transform.position.x, turret.position.y, PlayerController.Instance.transform.position.z);
		turret.LookAt (lookDirection);

		//Reset weapon rotation
		Vector3 toTarget = PlayerController.Instance.transform.GetChild(0).position - weapon.position;

		Vector3 localDir = weapon.InverseTransformDirection(toTarget); //Transform into local coordinatesd

		Vector3 worldDir = weapon.rotation * localDir; //Get world coordinates from local coords
		Quaternion localDirQuat = Quaternion.LookRotation(worldDir);

		// Only pitch is kept, because the parent turret already supplies yaw.
		weapon.localEulerAngles = new Vector3(localDirQuat.eulerAngles.x, 0, 0);

		// Aiming goes on while paused; only firing stops.
		if (pause)
			return;
			
		RaycastHit hit;
		//Raycast
		if (Physics.Linecast (weaponHead.position, PlayerController.Instance.transform.position, out hit) && hit.collider.CompareTag("Player")) {
			if(clock <= Time.timeSinceLevelLoad){
				GameObject bullet = Instantiate(Resources.Load("Prefabs/LaserBullet"), weaponHead.position, Quaternion.identity) as GameObject;
				// Parenting and then zeroing the local rotation copies the weapon head's
				// orientation before the bullet is detached.
				bullet.transform.SetParent(weaponHead);
				bullet.transform.localEulerAngles = new Vector3(0, 0, 0);
				bullet.transform.SetParent(null);
				bullet.transform.localScale = new Vector3(1,1,1);
				bullet.GetComponent<LaserBullet>().Fire();
				audio.Play();
				clock = Time.timeSinceLevelLoad + rateOfFire;
			}
		}
	}

	public void OnPause(){
		pause = true;
		// The remaining cooldown is stored so that paused time does not count; with clock 10.4 at
		// pause time 10.0, a resume at 15.0 sets clock to 15.4.
		timeLeft = clock - Time.timeSinceLevelLoad;
	}

	public void OnResume(){
		pause = false;
		clock = Time.timeSinceLevelLoad + timeLeft;
	}
}
