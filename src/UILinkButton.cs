/*
 * Gives buttons handlers that each open one fixed external page through Application.OpenURL, which
 * hands the address to the platform: the studio site, three social profiles and two other sites.
 */
using UnityEngine;

public class UILinkButton : MonoBehaviour {

		public void GoToLormeLorSite(){
				Application.OpenURL("http://www.studio-site.example");
		}

		public void GoToTwitter(){
				Application.OpenURL("https://www.twitter.com/examplestudio");
		}

		public void GoToFacebook(){
				Application.OpenURL("https://www.facebook.com/examplestudio");
		}

		public void GoToYoutube(){
				Application.OpenURL("https://www.youtube.com/channel/YOUTUBE_CHANNEL_ID");
		}

		public void GoToIncompetech(){
			Application.OpenURL ("http://www.incompetech.com");
		}

		public void GoToFreeSfx() {
			Application.OpenURL ("http://www.freesfx.co.uk");
		}
}
