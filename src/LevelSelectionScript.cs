/*
 * Shows a level selection screen, one card from the Level array at a time. Start marks level 1
 * unlocked, then walks the keys Level1 to Level10. For each unlocked level it hides the previous
 * card and shows its own, so the last unlocked card ends up visible. selectedlevel then serves as
 * the 1-based number of the card on show. The next and previous buttons step through the cards.
 * For a level that isn't unlocked they show the Locked overlay and hide the card's first child. A
 * level button stores CurrentLevel and loads the Level scene, where GameManager reads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionScript : MonoBehaviour {
    public GameObject[]Level;
    public GameObject Locked;
    public bool BGSound=true;
    public GameObject LoadingScreen;
    /// <summary>
    /// The card on show is Level[selectedlevel-1].
    /// </summary>
    int selectedlevel;

    // Use this for initialization
    void Start ()
    {
		// Sizes the loading screen to this object's RectTransform so it covers the screen.
		LoadingScreen.GetComponent<RectTransform>().sizeDelta = GetComponent<RectTransform>().sizeDelta;
        AdMob.StartAdMob ();

	    // Written each time so that the first level counts as unlocked even with empty
	    // PlayerPrefs.
	    PlayerPrefs.SetInt("Level1",1);
	    LoadingScreen.SetActive(false);      
		Level[0].SetActive(true);
		// Reads the keys "Level1" to "Level10", so Level needs at least 10 entries.
		for(int i=1;i<11;i++)
			{
			if(PlayerPrefs.HasKey("Level"+i) && PlayerPrefs.GetInt("Level"+i)==1)
				{
	    			// Level[i-2] is the card of level i-1, and the Level1 card has no earlier card
	    			// to hide. Example: with levels 1 to 3 unlocked, cards 1 and 2 are hidden in
	    			// turn, card 3 stays on, and selectedlevel ends at 3.
	    			if(Level[i-1].name!="Level1")
			    		{
	        				Level[i-2].SetActive(false);
	   			 		}
					Level[i-1].SetActive(true);
					selectedlevel++;
					}
			}

	    // The "sound" key holds 1 for on and 0 for off. Without the key, GetInt returns 0 and the
	    // audio is paused.
	    if(PlayerPrefs.GetInt("sound")==1)
		audio.Play();
	    else if(PlayerPrefs.GetInt("sound")==0)
		{
		audio.Pause();
		}
	}
	
	/// <summary>
	/// Chooses by the button's GameObject name, so renaming a button in the scene breaks its case.
	/// Names that aren't listed do nothing.
	/// </summary>
	public void StartLevel(Button btn)
    {
        switch(btn.name)
            {
            case "Level1":
                // CurrentLevel is the only value passed to the Level scene; GameManager builds the
                // level from it.
                PlayerPrefs.SetInt("CurrentLevel",1);
                Application.LoadLevel("Level");
                LoadingScreen.SetActive(true);
                break;

            case "Level2":
                PlayerPrefs.SetInt("CurrentLevel",2);
                Application.LoadLevel("Level");
                LoadingScreen.SetActive(true);
            break;
           
            case "Level3":
            {
                PlayerPrefs.SetInt("CurrentLevel",3);
                Application.LoadLevel("Level");
                LoadingScreen.SetActive(true);
                break;
            }
            
            case "Level4":
                PlayerPrefs.SetInt("CurrentLevel",4);
                Application.LoadLevel("Level");
                LoadingScreen.SetActive(true);
                break;

            case "Level5":
                PlayerPrefs.SetInt("CurrentLevel",5);
                Application.LoadLevel("Level");
                LoadingScreen.SetActive(true);
                break;

            case "Level6":
                PlayerPrefs.SetInt("CurrentLevel",6);
                Application.LoadLevel("Level");
                LoadingScreen.SetActive(true);
                break;

            case "Level7":
                PlayerPrefs.SetInt("CurrentLevel",7);
                Application.LoadLevel("Level");
                LoadingScreen.SetActive(true);
                break;

            case "Level8":
                PlayerPrefs.SetInt("CurrentLevel",8);
                Application.LoadLevel("Level");
                LoadingScreen.SetActive(true);
                break;

            case "Level9":
                PlayerPrefs.SetInt("CurrentLevel",9);
                Application.LoadLevel("Level");
                LoadingScreen.SetActive(true);
                break;

            case "Level10":
                PlayerPrefs.SetInt("CurrentLevel",10);
                Application.LoadLevel("Level");
                LoadingScreen.SetActive(true);
                break;

            // Leaves without changing CurrentLevel.
            case "Back":
                Application.LoadLevel("MainMenuScene");
                break;
            
            case "next":
                next();            
                break;
           
           case "previous":
                previous();         
                break;
                
            }
         
    }
    /// <summary>
    /// Moves to card selectedlevel+1 and stops at 10. Both branches show the next card and advance;
    /// they differ only in the Locked overlay and the card's first child. Example: at card 2 with
    /// Level3 not set to 1, card 2 hides, card 3 shows with Locked on and its first child off, and
    /// selectedlevel becomes 3.
    /// </summary>
    void next()
        {
            if(selectedlevel!=10)
                {
                  int n=selectedlevel+1; 
                if(PlayerPrefs.GetInt("Level"+n)==1)
                    {
                        Locked.SetActive(false);
                        Level[selectedlevel-1].SetActive(false);
                        Level[selectedlevel].SetActive(true);
                        Level[selectedlevel].transform.GetChild(0).gameObject.SetActive(true);
                       
                        selectedlevel++;
                    }
                 else
                 {
                   Debug.Log("selected level : "+selectedlevel);
                    Locked.SetActive(true);
                    Level[selectedlevel].transform.GetChild(0).gameObject.SetActive(false);
                    Level[selectedlevel-1].SetActive(false);
                    Level[selectedlevel].SetActive(true);
                    selectedlevel++;
                 }   
                }
        }
    
    /// <summary>
    /// Mirrors next and stops at card 1. Example: at card 3, Level[2] hides and Level[1] shows,
    /// with Locked on if Level2 isn't 1, and selectedlevel becomes 2.
    /// </summary>
    void previous()
        {
        if(selectedlevel!=1)
            {
                 int n=selectedlevel-1; 
                if(PlayerPrefs.GetInt("Level"+n)==1)
                {
                    Locked.SetActive(false);
                    Level[selectedlevel-1].SetActive(false);
                    Level[selectedlevel-2].SetActive(true);
                    Level[selectedlevel-2].transform.GetChild(0).gameObject.SetActive(true);
                    selectedlevel--;
                }
                 else
                 {
                     Locked.SetActive(true);
                     Level[selectedlevel-2].transform.GetChild(0).gameObject.SetActive(false);
                     Level[selectedlevel-1].SetActive(false);
                     Level[selectedlevel-2].SetActive(true); 
                     selectedlevel--;
                 }
            }
        }
    
    /// <summary>
    /// Escape returns to the main menu from any card.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.LoadLevel("MainMenuScene");
        }
    }
}
