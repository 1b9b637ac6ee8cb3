/*
 * Declares pause and resume callbacks, which SpeedrunClock and Turret implement to freeze their
 * timers.
 */
using UnityEngine;

public interface IGameLifecycle{
	void OnPause();
	void OnResume();
}
