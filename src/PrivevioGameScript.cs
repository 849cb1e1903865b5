/*
 * Runs once at launch. It plays a full-screen intro movie and starts the notification service.
 * After 0.2 seconds it creates the ad manager prefab, starts the menu music kept across scene
 * loads, and loads scene 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class PrivevioGameScript : MonoBehaviour {
	public AudioSource menuSound;
	public GameObject AdsMan;


	// Use this for initialization
	void Start () {
		Handheld.PlayFullScreenMovie ("koolgames.mp4", Color.black, FullScreenMovieControlMode.Hidden);
		StartCoroutine (waiter (0.2f));
		OneSignal.StartInit ("YOUR_ONESIGNAL_APP_ID", null).HandleNotificationOpened (HandleNotificationOpened).EndInit ();
	}

	IEnumerator waiter(float seconds){
		yield return new WaitForSeconds (seconds);
		Instantiate (AdsMan);
		playMenuSound ();
		SceneManager.LoadScene (1);
	}

	void playMenuSound(){
		menuSound.Play ();
		// DontDestroyOnLoad keeps the music playing after scene 1 replaces this scene.
		DontDestroyOnLoad (menuSound);
	}

	private static void HandleNotificationOpened(OSNotificationOpenedResult result){
		
	}
}
