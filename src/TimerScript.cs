using UnityEngine;
using UnityEngine.UI;

public class TimerScript : MonoBehaviour {

	public float Timing;
	float TimerForMinutes;
	float TimerForSeconds;
	public bool RestartTimer;
	// Use this for initialization
	void Start () 
	{
		RestartTimer=false;
	}
	// Update is called once per frame
	void Update () 
	{
	// Counts Timing down each frame while IsReady is set and the game isn't slowed, showing it as
	// minutes and seconds; 95 shows 01:35. RestartTimer reloads Timing from TimeLimit.
	if(Parameters.Variables.IsReady)
		{
    	if(!RestartTimer)
			{
	    	if(!Parameters.Variables.isGameSlow)
       	 		Timing-=Time.deltaTime;
	    
	    	TimerForMinutes=Mathf.Floor(Timing/60);
	    	TimerForSeconds=Mathf.Floor(Timing%60);
	    	GetComponent<Text>().text=(TimerForMinutes).ToString("00")+":"+(TimerForSeconds).ToString ("00");
			}
    	else
			{
	    	Timing=Parameters.Constants.TimeLimit;
	    	RestartTimer=false;	
			}
		}
	}
}
