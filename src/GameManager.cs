/*
 * Runs one play of the current level. Start reads CurrentLevel from PlayerPrefs and moves both
 * markers to the scene object named "Point" plus that number. SetWeatherAndTimeOfDay then places
 * the train and sets its direction, the light and the time limit, and Start hands that limit to
 * the TimerScript and picks the skybox. Each frame, Update checks for a win: the train within 3
 * units of its level's entry in Points and moving slower than 1. It also checks for a loss: the
 * timer under 0.1. Both outcomes end with Time.timeScale at 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class GameManager : MonoBehaviour {
public Text TimerObject;
public GameObject GameOver;
public GameObject MissionComplete;
public GameObject[]Points;
public GameObject Marker;
public GameObject Marker2;
public GameObject Player;
public GameObject canvas;
public AudioClip LevelComplete;
public AudioClip LevelFail;
public AudioClip Horn;
public AudioClip TrainSound;
public Material[]skyBoxMaterial;
public Camera MainCamera;
public Light GameLight;
bool PlayBackgroundSound=true;
bool VictoryInitiated;
float markerX;
float markerY;
float markerZ;
bool ChartboostAdDisplayed;
// Use this for initialization
void Start () {
	    AdMob.StartAdMob();
	     // Stretches both result panels to the canvas size so they cover the whole screen when
	     // shown.
	     GameOver.GetComponent<RectTransform>().sizeDelta=canvas.GetComponent<RectTransform>().sizeDelta;
	    MissionComplete.GetComponent<RectTransform>().sizeDelta=canvas.GetComponent<RectTransform>().sizeDelta;
		// IsReady stays false through the setup below because TimerScript only counts while it is
		// true. It is set true again at the end of Start.
		Parameters.Variables.IsReady=false;
	    Parameters.Variables.isGameSlow=false;
	    // Finds the object named "Point" plus the level number, for example "Point3" for level 3.
	    // The three lookups read its x, y and z.
	    markerX=GameObject.Find("Point"+PlayerPrefs.GetInt("CurrentLevel")).transform.position.x;
	    markerY=GameObject.Find("Point"+PlayerPrefs.GetInt("CurrentLevel")).transform.position.y;
	    markerZ=GameObject.Find("Point"+PlayerPrefs.GetInt("CurrentLevel")).transform.position.z;
	    Marker.transform.position=new Vector3(markerX,markerY,markerZ);
	    Marker2.transform.position=new Vector3(markerX,markerY,markerZ);
	    VictoryInitiated=false;
	    // Must come before the timer line because SetWeatherAndTimeOfDay writes
	    // Parameters.Constants.TimeLimit, which is then copied into the timer.
	    SetWeatherAndTimeOfDay();
	    TimerObject.GetComponent<TimerScript>().Timing=Parameters.Constants.TimeLimit;
	    // skyBoxMaterial is indexed from 0, so level 1 uses element 0 and the array needs an entry
	    // for every level.
	    MainCamera.GetComponent<Skybox>().material=skyBoxMaterial[PlayerPrefs.GetInt("CurrentLevel")-1];
	    Parameters.Variables.IsReady=true;
     		}
	
	// Update is called once per frame
	void Update () {
	   // trainspeed is the Rigidbody speed that MoveTrain writes each frame. VictoryInitiated
	   // makes this fire once, since the condition stays true while the train stands at the point.
	   if(Vector3.Distance(Points[PlayerPrefs.GetInt("CurrentLevel")-1].transform.position,Player.transform.position)<3.0 && Player.GetComponent<MoveTrain>().trainspeed<1.0f && !VictoryInitiated)
	   {
	  	 VictoryInitiated=true;
	  	 Debug.Log("PlayerWon");
	   	 StartCoroutine(InitiateVictory());   	
	   }
	   // The victory advances CurrentLevel, so Escape after a win is checked on the flag, not the point.
	   if(VictoryInitiated && Input.GetKeyDown(KeyCode.Escape))
	    {
	   	Application.LoadLevel("LevelSelectionScene");
	    }
	   // Once the timer is under 0.1, this block runs every frame. After timeScale is 0, deltaTime
	   // is 0 and the timer stops falling, so the block keeps repeating.
	   if(TimerObject.GetComponent<TimerScript>().Timing <0.1)
	   {
			GameOver.SetActive (true);			
			// Update keeps running after timeScale is set to 0, so this flag keeps the loss ad and
			// the fail sound to a single showing.
			if(!ChartboostAdDisplayed)
				{
		   		ChartboostAdDisplayed=true;
		   		AdMob.StartAdMob();
		  		 Debug.Log("Advertisement.isReady (): "+Advertisement.isReady());
		    	// Shows the Advertisement ad when one is ready and otherwise falls back to the
		    	// AdMob interstitial.
		    	if(Advertisement.isReady())
		    	Advertisement.Show();
		    	else
		    	AdMob.showInterstitial();

	  			if(Parameters.Variables.Sound)
	  				{
	  				// Pauses the train's own audio so the fail clip is heard on its own.
	  				Player.GetComponent<AudioSource>().Pause();
	  				AudioSource.PlayClipAtPoint(LevelFail,Player.transform.position,2.0f);
	  				}
				}

	  		// Escape still works while time is frozen because input is read in Update, which keeps
	  		// running at timeScale 0.
	  		if(Input.GetKeyDown(KeyCode.Escape))
	    		{
	   			Application.LoadLevel("LevelSelectionScene");
	    		}
			// Freezes physics and scaled time under the GameOver panel.
			Time.timeScale=0;
	   		}

	}

/// <summary>
/// WaitForSeconds uses scaled time, so the one-second delay passes before timeScale is set to 0 at
/// the end.
/// </summary>
IEnumerator InitiateVictory()
{   
    yield return new WaitForSeconds(1.0f);

	  if(Parameters.Variables.Sound)
		{
		Player.GetComponent<AudioSource>().Pause();
		AudioSource.PlayClipAtPoint(LevelComplete,Player.transform.position,2.0f);
		}
	  MissionComplete.SetActive(true);
	  // Unlocks the next level for levels 1 to 9: winning level 4 stores CurrentLevel 5 and Level5
	  // = 1, which LevelSelectionScript reads as unlocked. Level 10 leaves both keys as they are.
	  if(PlayerPrefs.GetInt("CurrentLevel")!=10)
	  {
   	  int level=PlayerPrefs.GetInt("CurrentLevel")+1;
   	  PlayerPrefs.SetInt("CurrentLevel",level);
   	  PlayerPrefs.SetInt("Level"+level,1);
	  }
	  AdMob.StartAdMob();
	  Debug.Log("Advertisement.isReady (): "+Advertisement.isReady());
    if(Advertisement.isReady())
    Advertisement.Show();
    else
      	AdMob.showInterstitial();
		// Freezes the scene under the MissionComplete panel.
		Time.timeScale=0;
}

/// <summary>
/// Gives each level its start position, spline direction and time limit in seconds. Only levels 3,
/// 5, 9 and 10 change the light intensity; the others keep whatever the light already has.
/// </summary>
void SetWeatherAndTimeOfDay()
{
    	switch(PlayerPrefs.GetInt("CurrentLevel"))
    	{
			case 1:
			    Player.transform.position=new Vector3(-35.9f,2.4f,-175.9f);
	    		Player.GetComponent<SplineController>().goInReverse=true;
	 	   		Parameters.Constants.TimeLimit=30;
			break;
			
			case 2:
	    		Player.transform.position=new Vector3(111f,2.2f,-143.8f);
	    		Player.GetComponent<SplineController>().goInReverse=false;
	    		Parameters.Constants.TimeLimit=40;
			break;
			
			case 3:
	    		Player.transform.position=new Vector3(-144.22f,2.2f,-29.95f);
	    		Player.GetComponent<SplineController>().goInReverse=true;
	    		Parameters.Constants.TimeLimit=41;
			    GameLight.intensity=0.5f;
			break;
			
			case 4:
	    		Player.transform.position=new Vector3(207.94f,2.2f,-57.8f);
	    		Player.GetComponent<SplineController>().goInReverse=false;
	   			Parameters.Constants.TimeLimit=40;
			break;
			
			case 5:
	    		GameLight.intensity=0.63f;
	    		Player.transform.position=new Vector3(-232.3f,2.2f,240.1f);
	    		Player.GetComponent<SplineController>().goInReverse=false;
	    		Parameters.Constants.TimeLimit=35;
			break;
			
			case 6:
	    		Player.transform.position=new Vector3(-87.7f,2.2f,271.71f);
	    		Player.GetComponent<SplineController>().goInReverse=true;
	   			Parameters.Constants.TimeLimit=35;
			break;
			
			case 7:
	    		Player.transform.position=new Vector3(-71.7f,2.2f,271.74f);
	    		Player.GetComponent<SplineController>().goInReverse=false;
	  			Parameters.Constants.TimeLimit=52;
			break;
		
			case 8:
	    		Player.transform.position=new Vector3(-247.3f,2.2f,239.96f);
	    		Player.GetComponent<SplineController>().goInReverse=true;
	    		Parameters.Constants.TimeLimit=55;
			break;
			
			case 9:
	    		GameLight.intensity=0.2f;
	    		Player.transform.position=new Vector3(-87.7f,2.2f,271.71f);
	    		Player.GetComponent<SplineController>().goInReverse=true;
	   			Parameters.Constants.TimeLimit=95;
			break;
			
			case 10:
	    		GameLight.intensity=0.4f;
	    		Player.transform.position=new Vector3(-71.7f,2.2f,271.74f);
	    		Player.GetComponent<SplineController>().goInReverse=false;
	   			Parameters.Constants.TimeLimit=120;
			break;
			
			// For any level outside 1 to 10, TimeLimit keeps the value the static field already
			// held, so the timer starts from that.
			default:
			
			break;						      						      						      						            	    
    	}
}
}
