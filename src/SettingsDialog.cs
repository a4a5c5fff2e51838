/*
 * Slides the settings dialog on the y axis by coroutine, down to 220 to show and up to 1024 to
 * hide. The dismiss area is active only while the dialog is shown. The two running flags drop any
 * request that arrives during either slide instead of queuing it.
 */
using UnityEngine;
using System.Collections;

public class SettingsDialog : MonoBehaviour {

		public float _movementSpeed;
		public GameObject DismissAreaObject;
		
		private RectTransform _rt;
		private bool IsShowRunning;
		private bool IsHideRunning;

		private float _hideOffset = 1024f;
		private float _showOffset = 220f;
		private float _movementProximity = 0.2f;

		// Use this for initialization
		void Awake () {
				_rt = GetComponent<RectTransform>();	
				IsShowRunning = false;
				IsHideRunning = false;
		}
	
		public void ShowDialog(){		
			if (IsHideRunning || IsShowRunning) {
				return;
			}
			
			StartCoroutine( "Show" );
		}

		public void HideDialog(){
			if (IsHideRunning || IsShowRunning) {
				return;
			}
			
			StartCoroutine( "Hide" );
		}

		IEnumerator Show(){
				IsShowRunning = true;
				// Eases by a share of the remaining gap each frame, then snaps to exactly 220; a
				// dialog already at or below 220.2 snaps at once. _movementSpeed must be above
				// zero for the slide to end.
				while (_rt.anchoredPosition.y > _showOffset + _movementProximity) {
						_rt.anchoredPosition = Vector2.Lerp (_rt.anchoredPosition, 
																	new Vector2(_rt.anchoredPosition.x, _showOffset), _movementSpeed * Time.deltaTime );		
						yield return null;
				}
				_rt.anchoredPosition = new Vector2 (_rt.anchoredPosition.x, _showOffset);
				if (DismissAreaObject) DismissAreaObject.SetActive(true);
				IsShowRunning = false;
		}

		IEnumerator Hide(){
				if (DismissAreaObject) DismissAreaObject.SetActive(false);
				IsHideRunning = true;
				while (_rt.anchoredPosition.y < _hideOffset - _movementProximity) {
						_rt.anchoredPosition = Vector2.Lerp (_rt.anchoredPosition, 
															 new Vector2(_rt.anchoredPosition.x, _hideOffset), _movementSpeed * Time.deltaTime );		
						yield return null;				
				}
				_rt.anchoredPosition = new Vector2 (_rt.anchoredPosition.x, _hideOffset );
				IsHideRunning = false;
		}


}
