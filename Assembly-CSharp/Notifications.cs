using UnityEngine;

/// <summary>
/// Made once by InitGame and kept across scenes: every new event gets a local notification. A
/// failure stores "pushfail" 1, so the Scheduler tries again at the next start.
/// </summary>
public class Notifications : MonoBehaviour {

	void Awake () {
		DontDestroyOnLoad(gameObject);
		Scheduler.NewEvent += ScheduleNotification;
	}

	void ScheduleNotification(int seconds){
		try{
			LocalNotification.SendNotification(seconds, "Cthulhu", "Cthulhu needs you!");
			PlayerPrefs.SetInt("pushfail", 0);
		}
		catch(System.Exception e){
			Debug.Log(e.Message);
			PlayerPrefs.SetInt("pushfail", 1);
		}
	}

	void OnDestroy () {
		Scheduler.NewEvent -= ScheduleNotification;
	}
}
