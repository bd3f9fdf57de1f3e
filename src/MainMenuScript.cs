/*
 * Runs the main menu. PerformAction routes UI clicks by button name to the play, rate, sound and
 * exit handlers. Start sets up the ad wrappers and makes sure the Level1, HighScore and sound keys
 * exist. It then applies the stored sound setting to the camera audio and to
 * Parameters.Variables.Sound, which the gameplay scripts read. The rate flag tells the shared Yes
 * button whether it answers the rate dialog or the exit dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MainMenuScript : MonoBehaviour {
    
	public GameObject soundonbutton;
	public GameObject soundoffbutton;
	public GameObject rateus;
	public GameObject ExitScreen;
	public Camera Maincamera;
	bool rate=false;
    bool AdMobDisplayed;
    
	public void PerformAction(Button button)
	{

        switch(button.name)
		{
		case "PlayButton":
				play();
				break;
				
		case "RateButton":
				rate=true;
				Openrate();
				break;
				
		// The button names give the current state, so pressing Soundon turns sound off.
		case "Soundon":
				soundoff();
				break;
				
		case "Soundoff":
				soundon();
				break;
				
		case "LogoButton":
				rate=true;
				Openrate();
				break;
        
		// The rate and logo buttons set rate to true, and Escape sets it to false while opening
		// the exit screen.
		case "Yes":
				if(rate)
					ratee();
				else
					exit();
				break;
				
		case "No":
				rateus.SetActive(false);
				ExitScreen.SetActive(false);
				break;
        
		}				    
	}
		
	void exit()
		{
		 
		 StartApp.StartAppWrapper.showAd();
         Application.Quit();
	}
    
    void Openrate()
        {
        rateus.SetActive(true); 
        }
		
		
	// to show  StartAPP ads 
	void OnGUI()
	{
		// OnGUI runs at least once per frame, so showSplash is called again and again while the
		// menu is open.
		StartApp.StartAppWrapper.showSplash();
	}	
		
		
    void Start ()
	{

		StartApp.StartAppWrapper.init ();
		StartApp.StartAppWrapper.loadAd ();
		
		PlayerPrefs.SetInt("Level1",1);

		AdNetwork.loadAdNetwork();
		AdMob.StartAdMob ();

	    if(!PlayerPrefs.HasKey("HighScore"))
		{
		PlayerPrefs.SetInt("HighScore",0);
		}
		
		// A missing key means no setting has been saved yet, so sound is turned on and stored as
		// 1.
		if(PlayerPrefs.HasKey("sound"))
		{
		
		if(PlayerPrefs.GetInt("sound")==1)
			{
			Maincamera.GetComponent<AudioSource>().Play();
			Parameters.Variables.Sound=true;
		    soundoffbutton.SetActive(false);
			}
		else if(PlayerPrefs.GetInt("sound")==0)
			{
			Maincamera.GetComponent<AudioSource>().Pause();
			Parameters.Variables.Sound=false;
		   	soundoffbutton.SetActive(true);
			}
		}
		else
			{
			Maincamera.GetComponent<AudioSource>().Play();
			PlayerPrefs.SetInt("sound",1);
			Parameters.Variables.Sound=true;
			}
	    }
	
	// Update is called once per frame
	void Update ()
    {
	 if (Input.GetKeyDown(KeyCode.Escape))
		{			  
			ExitScreen.SetActive(true);
			rate=false;
		}
	}
	
	void play()
        {
			
			
			    // Shows an ad, if one is available, just before leaving for level selection.
			    if(Advertisement.isReady())
			        Advertisement.Show();
			    else
			        AdMob.showInterstitial();
		
		        Application.LoadLevel("LevelSelectionScene");	
          
        }

	 void ratee()
		{
		Application.OpenURL("market://details?id=" + Parameters.Constants.PACKAGE_NAME);
		}
		
	void soundoff()
		{
		soundoffbutton.SetActive(true);
		Parameters.Variables.Sound=false;
		PlayerPrefs.SetInt("sound",0);
		Maincamera.GetComponent<AudioSource>().Pause();
		}
    
    
	void soundon()
		{
		soundoffbutton.SetActive(false);
		PlayerPrefs.SetInt("sound",1); 
		Parameters.Variables.Sound=true;
		Maincamera.GetComponent<AudioSource>().Play();
		}  
}
