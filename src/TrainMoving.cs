/*
 * Handles the in-level controls. The throttle slider and the buttons routed through
 * GamePlayButtons set speed, breakk and reverse, which MoveTrain reads each frame to push the
 * train. Start sizes the overlays to the canvas and shows Instructions, and Escape pausing is
 * ignored until Play hides them. Pause, Time.timeScale and Parameters.Variables.isGamePaused make
 * up the pause state, and every pause or resume path sets all three. Update shows the reverse
 * controls only while the train is nearly still.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;



public class TrainMoving : MonoBehaviour {
    
    public float speed;
	public GameObject[]LookatPoint;
	public GameObject speedUI;
	public Slider throttle;
	public GameObject Breakoff;
	public GameObject reverseee;
	public GameObject GamePause;
	public GameObject canvas;
	public GameObject Instructions;
	public GameObject Player;
	public GameObject reverseoption;
	public GameObject LoadingScreen;
	public AudioClip HornSound;
	/// <summary>
	/// These flags are read and written by MoveTrain: breakk means braking, stopped means frozen
	/// after braking, and reverse flips the sign of speed.
	/// </summary>
	public bool breakk,stopped,reverse,Pause,lights;
	
	bool instructionsOn;
	// Use this for initialization
	void Start () 
	{
		GamePause.GetComponent<RectTransform>().sizeDelta=canvas.GetComponent<RectTransform>().sizeDelta;
		Instructions.GetComponent<RectTransform>().sizeDelta=canvas.GetComponent<RectTransform>().sizeDelta;
		LoadingScreen.GetComponent<RectTransform>().sizeDelta=canvas.GetComponent<RectTransform>().sizeDelta;
		Parameters.Variables.IsReady=true;	
		speed=0;
		LoadingScreen.SetActive(false);
		reverse=false;
		breakk=false;
		Pause=false;
		lights=false;
		Parameters.Variables.isGamePaused=false;
		Instructions.SetActive(true);
		instructionsOn=true;
	}

	void Update () 
	{
	// Escape toggles the pause overlay, timeScale and isGamePaused, as the Pause and Resume buttons do.
	if(Input.GetKeyDown(KeyCode.Escape) && !instructionsOn)
		{
		if(!Pause)
			{
			Parameters.Variables.isGamePaused=true;
			AdMob.StartAdMob();
			AdMob.showInterstitial();
			Time.timeScale=0;
			GamePause.SetActive(true);
			Pause=true;
			}
    	else if(Pause)
			{
			Parameters.Variables.isGamePaused=false;
			Time.timeScale=1;
			GamePause.SetActive(false);
			Pause=false;
			}
	    }
	// At exactly 0.5 neither branch runs, so the reverse controls keep their current state.
	if(Player.GetComponent<MoveTrain>().rb.velocity.magnitude>0.5)
		{
		reverseoption.SetActive(false);
		reverseee.SetActive(false);
		}
	else if(Player.GetComponent<MoveTrain>().rb.velocity.magnitude <0.5)
		{
		if(reverse)
			{
			reverseee.SetActive(true);
			}
			else if(!reverse)
			{
			reverseoption.SetActive(true);
			}
		}
	}

	
	/// <summary>
	/// Throttle is ignored while braking; breaksoff reapplies the slider value when the brake is
	/// released. A slider value of 30 gives speed 30 forward and -30 in reverse.
	/// </summary>
	public void Throttle(Slider slider)
	{
		
		if(!breakk)
		{
		 if(reverse)
		 {
		 speed=-(slider.value);
		 }
		 
		  if(!reverse)
		  {
		   speed=(slider.value);
		   
		  }
		}
		
	}

	IEnumerator startgame()
    {
    
       // Waits on scaled time, then freezes the game.
       yield return new WaitForSeconds(2);
		 Time.timeScale=0;
    }
    
	public void GamePlayButtons(Button button)
        {

       
        switch(button.name)
        {
            case "BreakOn":
            breakson();
            break;

        case "BreakOff":
            breaksoff();
            break;

        case "ReverseOn":
            ReverseOn();
            break;

        case "ReverseOff":
            ReverseOff();
            break;

        case "Pause":
            ShowPause();
            break;

        case "Retry":
            Retry();
            break;

        case "Home":
            Home();
            break;

        case "Resume":
            Resume();
            break;

        // Next goes back to level selection, the same as Home.
        case "Next":
            Home();
            break;

        case "Play":
            Play();
            break;

        case "Light":
            HeadLight();
            break;

        case "Horn":
            Horn();
            break;

        case "Camera":
            MoveCamera();
            break;
        }
    }
    
void HeadLight()
    {
		Debug.Log("Lights");
        if (!lights)
        {
            // The headlight is the Player's second child, and lights mirrors whether it is on.
            Player.transform.GetChild(1).gameObject.SetActive(true);
            lights = true;
        }

        else if (lights)
        {
            Player.transform.GetChild(1).gameObject.SetActive(false);
            lights = false;
        } 
    }

    /// <summary>
    /// Switches to the next LookatPoint view, wrapping round after the last.
    /// </summary>
    void MoveCamera()
    {
		// If no view is active, nothing changes.
		for(int i=0;i<LookatPoint.Length;i++)
			if(LookatPoint[i].activeSelf)
			{
			LookatPoint[i].SetActive(false);
			LookatPoint[(i+1)%LookatPoint.Length].SetActive(true);
			break;
			}
    }

    void Horn()
    {
        if(Parameters.Variables.Sound)    
        {
            AudioSource.PlayClipAtPoint(HornSound, Player.transform.position, 2f);           
        }   
    }

    /// <summary>
    /// Unfreezes time and clears instructionsOn, which lets Escape pause from then on.
    /// </summary>
    void Play()
        {
        Time.timeScale = 1;
		Instructions.SetActive(false);
		instructionsOn=false;
        }
		
    void ShowPause()
        {
		// Sets the same pause state as the Escape key does.
		Parameters.Variables.isGamePaused=true;
		Pause=true;
        Time.timeScale=0;
		Debug.Log("speed when paused : "+speed);
		AdMob.StartAdMob ();
		AdMob.showInterstitial();

        Time.timeScale=0;
        GamePause.SetActive(true);
        }
		
    void Resume()
        {
		Parameters.Variables.isGamePaused=false;
        Time.timeScale = 1;
		GamePause.SetActive(false);
		Pause=false;
        }

    void Home()
    {
    
    Application.LoadLevel("LevelSelectionScene");
    
    }

    void Retry()
    {
    LoadingScreen.SetActive(true);
    Application.LoadLevel("Level");
    }

    
    void ReverseOn()
    {
        reverse=true;
     // Reads the slider afresh, so speed becomes negative even if it held another value before.
     speed=-(throttle.value);
        Debug.Log("speed : "+speed);
     reverseee.SetActive(true);
    }
    
    /// <summary>
    /// Negates the current speed instead of rereading the slider: -30 becomes 30.
    /// </summary>
    void ReverseOff()
    {
        reverse=false;
     speed=-speed;
     Debug.Log("speed : "+speed);
        reverseee.SetActive(false);
        
    }

    /// <summary>
    /// Applies a fixed force against the direction of travel: -20 going forward and 20 in reverse.
    /// MoveTrain adds speed times forward, so this slows the train until it freezes.
    /// </summary>
    void breakson()
        {
		 if(!reverse)
			speed=-20;
		 else if(reverse)
		 	speed=20;
		  breakk=true;
          Breakoff.SetActive(true);
		}

    void breaksoff()
		{
        breakk=false;
		Breakoff.SetActive(false);
		if(!reverse)
			{
			speed=(throttle.value);
			}
			else if(reverse)
			{
			speed=-(throttle.value);
			}
		}
}
