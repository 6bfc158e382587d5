/*
 * instance holds whichever Social object woke last, kept across scene loads; each share call
 * escapes link so it reaches the page as a single query value.
 */
using UnityEngine;

/// <summary>
/// Opens the share pages for the game's link.
/// </summary>
public class Social : MonoBehaviour {

	public static Social instance;

	public string link;

	void Awake () {
		instance = this;
		DontDestroyOnLoad (this.gameObject);
	}

	public void shareOnfacebook () {
		Application.OpenURL ("https://www.facebook.com/sharer/sharer.php?u=" + System.Uri.EscapeDataString (link));
	}

	public void shareOntwitter () {
		Application.OpenURL ("https://twitter.com/intent/tweet?url=" + System.Uri.EscapeDataString (link));
	}
}
