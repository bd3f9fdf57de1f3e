/*
 * Loads a StartApp ad at start; on Escape, quits unless the wrapper's back-press call returns
 * true.
 */
using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {

	void Start () {
		StartApp.StartAppWrapper.loadAd ();
	}

	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape)){
			if (!StartApp.StartAppWrapper.onBackPressed(gameObject.name)){
				exit();
			}
		}
	}

	void exit(){
		Application.Quit ();
	}
}
