/*
 * Shows which maps are unlocked and lets the player pick one. The highest unlocked index is stored
 * in PlayerPrefs under the key held in mappref. On enable it hides the lock overlays up to that
 * index and animates the selected entry, and it picks the home or back button from "show_map". A
 * pick writes the index to "position" and "wave_no", and a locked pick opens a popup that is
 * pushed onto the ScreenTracer history.
 */
using UnityEngine;
using UnityEngine.UI;

public class Map : MonoBehaviour {

	[Header("Lock/Unlock")]
	public GameObject[] lockmap;
	public GameObject[] unlockmap;
	public GameObject lockpopup;
	public GameObject homebtn;
	public GameObject backbtn;
	public string mappref;

	[Header("Map Selection")]
	public int mapindex;
	/// <summary>
	/// Keeps its value across OnEnable calls, so it names the entry whose Animator must be turned
	/// off before a new one is chosen.
	/// </summary>
	int selectedmap;
	public ScreenTracer screentracer;

	void OnEnable () 
	{
		checkmaplock ();
		checkhomebtn ();
	}

	private void checkmaplock ()
	{
		var mapselected = PlayerPrefs.GetInt (mappref);

		// Clamps the stored index to the last lock overlay; for example a stored 5 with three
		// overlays becomes 2, and overlays 0 through 2 are hidden.
		if (mapselected >= lockmap.Length) {
			mapselected = lockmap.Length-1;
		}

		// Turns off the previous selection's animation first, so only one unlocked entry animates
		// at a time.
		unlockmap [selectedmap].GetComponent<Animator> ().enabled = false;
		selectedmap = mapselected;
		for (int i = 0; i <= mapselected; i++) {
			lockmap [i].SetActive (false);
		}

		unlockmap [selectedmap].GetComponent<Animator> ().enabled = true;
		PlayerPrefs.SetInt ("position", selectedmap);
		PlayerPrefs.SetInt ("wave_no", selectedmap);
	}

	private void checkhomebtn ()
	{
		if (PlayerPrefs.GetInt ("show_map") == 0) {
			homebtn.SetActive (false);
			backbtn.SetActive (true);
		} else {
			homebtn.SetActive (true);
			backbtn.SetActive (false);
		}
	}

	//btns
	public void mapselectpressed(int num)
	{
		// A map counts as unlocked when its index is at most the stored highest index, so index 0
		// is always selectable.
		if (num <= PlayerPrefs.GetInt (mappref)) {
			unlockmap [selectedmap].GetComponent<Animator> ().enabled = false;
			selectedmap = num;
			unlockmap [selectedmap].GetComponent<Animator> ().enabled = true;

			PlayerPrefs.SetInt ("position", selectedmap);
			PlayerPrefs.SetInt ("wave_no", selectedmap);
			print (selectedmap);
		} else {
			lockpopup.SetActive (true);
			screentracer.savelastscreen (lockpopup);
		}
	}
}
