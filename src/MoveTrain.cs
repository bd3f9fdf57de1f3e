/*
 * Each frame, unless the game is paused, drives the train's Rigidbody from the TrainMoving flags
 * on playercontroller. It pushes the train along its forward axis by speed and freezes it once
 * braking slows it below 1. It also shows the speed and sets the engine pitch.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveTrain : MonoBehaviour 
{
	public float trainspeed;
	public Rigidbody rb;
	private Vector3 v3Force;
	public GameObject speedUI;
	public GameObject playercontroller;
	public GameObject Player;
	bool waiting;
	void Start () 
	{
		rb=Player.GetComponent<Rigidbody>();
		audio.pitch=0;
		waiting=false;
	}
	
	void Update () 
	{
		if(!Parameters.Variables.isGamePaused)
			{
			trainspeed=rb.velocity.magnitude;
			// Freezing every axis holds the train still, and stopped then stops the brake force
			// below.
			if(trainspeed<1f && !playercontroller.GetComponent<TrainMoving>().stopped && playercontroller.GetComponent<TrainMoving>().breakk)
				{
				Debug.Log("Update stuck here");
				rb.constraints=RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionX;
				playercontroller.GetComponent<TrainMoving>().stopped=true;
				}
				
			if(playercontroller.GetComponent<TrainMoving>().breakk && !playercontroller.GetComponent<TrainMoving>().stopped)
				{
					v3Force=playercontroller.GetComponent<TrainMoving>().speed * transform.forward;
					rb.AddForce(v3Force);
				}
				
			if(playercontroller.GetComponent<TrainMoving>().breakk==false)
				{
				 // Releasing the brake clears the freeze and stopped.
				 rb.constraints=RigidbodyConstraints.None;
				 playercontroller.GetComponent<TrainMoving>().stopped=false;
					v3Force=playercontroller.GetComponent<TrainMoving>().speed * transform.forward;
					rb.AddForce(v3Force);
				}
			
			speedUI.GetComponent<Text>().text="Speed : "+Mathf.Round(trainspeed) +"KM/H";
			
			// Pitch follows speed: 50 gives 0.5. At 100 or more it keeps its last value.
			if(rb.velocity.magnitude<100 && Parameters.Variables.Sound)
				audio.pitch=rb.velocity.magnitude/100;
		
			}
	}
}
