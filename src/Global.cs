using UnityEngine;

/// <summary>
/// State is static and shared across scenes. An instance is needed only for Awake, Start and the UI
/// callbacks.
/// </summary>
public class Global : MonoBehaviour {

  public static int GP_MM;                  //Main Menu Tutorial Variable
  public static int compLevels;             //Completed Levels
  public static int Level;                  //Current Running Level
  public static int GPE;                    //To Call For Level Completion Effects.
  public static int UIClicked;              //To Know If Some UI Panel Is Opened To Restrict Touch Input In The Level Scene.
  public static int QIndex;                 //Questionair Index To Start The Respective Questionair Scene.
  public static int RIndex;                 //The Result For The Respective Questionair Level To Be Shown.
  // Use this for initialization
  private void Awake()
  {
    // A missing key means no progress yet. It is written back as 0 so later reads find it.
    if (PlayerPrefs.HasKey("CompletedLevels"))
    {
      compLevels = PlayerPrefs.GetInt("CompletedLevels");
    }
    else
    {
      compLevels = 0;
      PlayerPrefs.SetInt("CompletedLevels", compLevels);
    }
    GPE = 0;
    // Level 0 means unset and defaults to 1. The same check runs again in Start.
    if (Level == 0)
    {
      Level = 1;
    }
    
  }

  void Start()
  {
    if (Level == 0)
    {
      Level = 1;
    }
  }

  public static void VolumeONOFF()
  {
	 // Toggles between 0 and 1. A missing key reads as 0, so the first toggle stores 1.
	 if(PlayerPrefs.GetInt("Volume") == 0)
	 {
		  PlayerPrefs.SetInt("Volume", 1);
    }
	 else
	 {
      PlayerPrefs.SetInt("Volume",0);
    }

  }

  public static void SoundOn()
  {
    // Affects only the sources found at call time; sources created later keep their own mute
    // state.
    AudioSource[] asources = FindObjectsOfType<AudioSource>();
    for (int i = 0; i < asources.Length; i++)
    {
      asources[i].mute = false;
    }
  }
  public static void SoundOff()
  {
    AudioSource[] asources = FindObjectsOfType<AudioSource>();
    for (int i = 0; i < asources.Length; i++)
    {
      asources[i].mute = true;
    }
  }

  public void UIClick()
  {
    UIClicked+=1;
  }

  public void UIRelease()
  {
    UIClicked-=1;
    // UIClicked counts open panels. The clamp keeps extra releases from taking it below zero.
    if (UIClicked < 0)UIClicked = 0;
  }

}
