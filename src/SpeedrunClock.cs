/*
 * Keeps a speedrun timer alive across scene loads and restarts it at zero whenever a level index
 * above 1 loads, taking its Text from the HUD. While running and not paused, it adds frame time
 * and shows it as minutes:seconds. Stop returns the final string and flags the object, which is
 * destroyed on the next frame it is not counting.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedrunClock : MonoBehaviour, IGameLifecycle {

	Text timer;
	bool speedrun;
	bool pause;
	bool destroy;
	float time;

	public void OnPause(){
		pause = true;
	}

	public void OnResume(){
		pause = false;
	}

	void Start () {
		DontDestroyOnLoad (this.gameObject);
	}

	void OnLevelWasLoaded(int level){
		if (level > 1) {
			speedrun = true;
			pause = false;
			time = 0;
			timer = HUD.Instance.SetUpTimer();
		}
	}

	// Update is called once per frame
	void Update () {
		if (!pause && speedrun) {
			time += Time.deltaTime;
			// Shows whole minutes, then whole seconds padded to two digits; 125.7 s becomes 2 and
			// 5, shown as "2:05".
			timer.text = ((int)(time / 60)) + ":" +
				((int)(time - ((int)(time / 60) * 60)) < 10 ? "0" +((int)(time - ((int)(time / 60) * 60))).ToString():
				((int)(time - ((int)(time / 60) * 60))).ToString()
				);
		} else if(destroy){
			Destroy(this.gameObject);
		}
	}

	public string Stop(){
		speedrun = false;
		destroy = true;
		return ((int)(time / 60)) + ":" +
			((int)(time - ((int)(time / 60) * 60)) < 10 ? "0" +((int)(time - ((int)(time / 60) * 60))).ToString():
			((int)(time - ((int)(time / 60) * 60))).ToString()
		);
	}

	public void RestartingLevel(){
		speedrun = false;
		time = 0;
		pause = false;
	}

}
