/*
 * Level selection screen. It restores the sound setting, unlocks level buttons up to
 * Global.compLevels, plays music and ads, and loads the Envoirnment scene behind a progress bar
 * once a level is picked. A rewarded video can unlock one more level, up to four, and the count is
 * saved to PlayerPrefs. The chosen level reaches the next scene through Global.Level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using GameAnalyticsSDK;

public class EnvoirnmentSelection : MonoBehaviour
{
	AudioSource source;
	public GameObject PlayBtn;
	public AudioClip buttonClip;
	public GameObject loading;
	public Image lodingBar;
	public AudioClip bgm;
	public int LevelNum;
	public GameObject[] locks;
	public TweenPosition[] positionTweenObjects;
	public Sprite volOn;
	public Sprite volOff;
	public Button Volume;
	public GameObject WathBtn;

	void Awake ()
	{
	}

	void Start ()
	{
		// GetInt returns 0 for a missing key, so a first run starts with sound off.
		if (PlayerPrefs.GetInt ("Volume") == 0) {
			Volume.GetComponent<Image> ().sprite = volOff;
			Global.SoundOff ();
		}
		for (int i = 0; i < positionTweenObjects.Length; i++) {
			positionTweenObjects [i].ResetToBeginning ();
			positionTweenObjects [i].PlayForward ();
		}
		if (LevelNum == 0) {
			LevelNum = 1;
		}
		Time.timeScale = 1;
		// Indices 0 to compLevels-1 unlock; with compLevels 2, buttons 0 and 1 open.
		for (int i = 0; i < locks.Length; i++) {
			if (i <= Global.compLevels - 1) {
				locks [i].GetComponentInParent<Button> ().interactable = true;
				locks [i].SetActive (false);
			}
		}
		source = GetComponent<AudioSource> ();
		source.clip = bgm;
		source.Play ();
		// Past three completed levels the unlock video button is hidden.
		if (Global.compLevels > 3) {
			WathBtn.SetActive (false);
		}
		if (PlayerPrefs.GetInt ("RemoveAds") != 1) {
			ConsoliAds.Instance.setAdNetworkQueueType (AdNetworkQueueType.Priority);
			ConsoliAds.Instance.ShowInterstitial (2);
		}
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "Level Selection", 0);
		GA_Analytics.LogScreen ("Level Selection");
	}

	public void Back ()
	{
		SceneManager.LoadScene ("MainMenu");
	}

	IEnumerator LoadScene ()
	{
		loading.SetActive (true);
		// Waits 0.1 seconds with the loading screen shown before loading starts.
		yield return new WaitForSeconds (0.1f);
		AsyncOperation asyn = Application.LoadLevelAsync ("Envoirnment");
		while (!asyn.isDone) {
			// Fills the bar with the load's progress each frame until the load is done.
			lodingBar.fillAmount = asyn.progress;
			yield return null;
		}
	}

	public void WatchVideoToUnlockLevel ()
	{
		// The handler is added once, only when a video is shown, and UnlockNextLevel or leaving the
		// screen removes it, so each watch unlocks one level.
		if (ConsoliAds.Instance.IsRewardedVideoAvailable (0)) {
			ConsoliAds.Instance.ShowRewardedVideo (0);
			ConsoliAds.onRewardedVideoAdCompletedEvent -= UnlockNextLevel;
			ConsoliAds.onRewardedVideoAdCompletedEvent += UnlockNextLevel;
		}
	}

	void OnDestroy ()
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent -= UnlockNextLevel;
	}

	public void UnlockNextLevel ()
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent -= UnlockNextLevel;
		// Caps unlocks at four completed levels; at 4, a watched video unlocks nothing more.
		if (Global.compLevels < 4) {
			Global.compLevels++;
			PlayerPrefs.SetInt ("CompletedLevels", Global.compLevels);
			for (int i = 0; i < locks.Length; i++) {
				if (i <= Global.compLevels - 1) {
					locks [i].SetActive (false);
					locks [i].GetComponentInParent<Button> ().interactable = true;
				}
			}
		}

	}

	void Update ()
	{
		// Escape returns to the main menu unless the loading screen is up.
		if (Input.GetKeyDown (KeyCode.Escape) && !loading.active) {
			SceneManager.LoadScene ("MainMenu");
		}
		// Pushes the selection to Global.Level every frame.
		Global.Level = LevelNum;
	}

	public void playSound ()
	{
		GetComponent<AudioSource> ().PlayOneShot (buttonClip);
	}

	public void Play ()
	{
		loading.SetActive (true);
		source.Stop ();
		StartCoroutine ("LoadScene");
	}

	public void Level (int levelnum)
	{
		PlayBtn.SetActive (true);
		// Records the picked level and shows the Play button.
		LevelNum = levelnum;
		Global.Level = LevelNum;
	}

	public void VolumeOffOn ()
	{
		// Chooses the sprite and sound state from the stored setting, then calls
		// Global.VolumeONOFF.
		if (PlayerPrefs.GetInt ("Volume") == 0) {
			Volume.GetComponent<Image> ().sprite = volOn;
			Global.SoundOn ();
		} else {
			Volume.GetComponent<Image> ().sprite = volOff;
			Global.SoundOff ();
		}
		Global.VolumeONOFF ();
	}

	void OnApplicationQuit ()
	{
		// Logs the quit as a failed progression event carrying the device model, type and OS.
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Fail, 
			"Device Model - " + SystemInfo.deviceModel +
			"   Device Type - " + SystemInfo.deviceType, "   Device OS - " + SystemInfo.operatingSystem, "  Quiting From Level Selection");
	}
}
