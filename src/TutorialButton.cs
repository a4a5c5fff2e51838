/*
 * Shows or hides the assigned tutorial dialog object by setting it active or inactive, logging
 * each call.
 */
using UnityEngine;

public class TutorialButton : MonoBehaviour {

	public GameObject tutorialDialog;

	public void HideTutorialDialog(){
			Debug.Log ("Hiding tutorial dialog");
			tutorialDialog.SetActive(false);
	}

	public void ShowTutorialDialog(){
			Debug.Log ("Showing tutorial dialog");
			tutorialDialog.SetActive (true);
			
			if (!tutorialDialog.activeInHierarchy) {
					tutorialDialog.SetActive (true);
			}
			
	}
}
