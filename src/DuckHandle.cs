/*
 * Runs the duck-hunt waves and restarts each duck flight. wave raises the stored wave number, logs
 * a Firebase event, and sets the kill target, ammo and duck speed for the selected level, then
 * updates the GUI and skip text. reset starts a flight: it copies the wave speed into Duck.speed,
 * zeroes Duck.direction, picks one random path for all ducks, and puts each duck back at its start
 * position. It then shows the duck camera for 6 s before the gun camera returns. Awake caches the
 * duck camera pose and Start caches duck positions before the first wave.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class DuckHandle : MonoBehaviour {

    public Transform[] ducks;
	Vector3[] start_positions;
	Vector3 duckcam_position;
	Quaternion duckcam_rotation;

	public int killed;
	public int target;
	public int kill_in_wave;
	float speed;

	public bool is_newwave;
	public GameObject gun_cam;
	public GameObject duck_cam;
	public GameObject canvas;
	public GameObject skippanel;
	public GameObject skipbar;
	public Text skiptext;
	public BoatHandle handle;
	public Gunsetting gunsetting;

    void Awake() {
		duckcam_rotation = duck_cam.transform.localRotation;
		duckcam_position = duck_cam.transform.localPosition;
    }

    void Start () {
		// A level other than 0 never sets ammo in waves 1 to 7, so this value carries into the
		// first wave there.
		Gun.ammo = 1;
        start_positions = new Vector3 [ducks.Length];
        for (int i = 0; i < ducks.Length; i++) {
            start_positions [i] = ducks[i].position;
        }

    	wave ();
    }

    public void wave () {
		// The wave number lives in PlayerPrefs and is raised on every call, so a stored 0 becomes
		// wave 1.
		PlayerPrefs.SetInt ("wave_no", PlayerPrefs.GetInt ("wave_no") + 1);


		if(PlayerPrefs.GetInt ("selected_level") == 0)
		{
			// Event names look like "L1_W3" for level 0, wave 3.
			FirebaseAnalytics.LogEvent("L1_W" + PlayerPrefs.GetInt ("wave_no"), "level", 1);
		}
		else{
			FirebaseAnalytics.LogEvent("L2_W" + PlayerPrefs.GetInt ("wave_no"), "level", 1);
			// The clamp runs after logging. For example, a stored 7 becomes 8 and "L2_W8" is
			// logged, then it is set back to 7 and the wave 7 branch runs.
			if (PlayerPrefs.GetInt ("wave_no") > 7) {
				PlayerPrefs.SetInt ("wave_no", 7);
			}
		}
		kill_in_wave = 0;
		Gun.bullet_count = 0;
		print ("wave");
		is_newwave = false;

		// In level 0, ammo is always the target plus one. For example, wave 4 gives target 15,
		// ammo 16 and speed 8. A wave number above 9 matches no branch and keeps the previous
		// target, ammo and speed.
		if (PlayerPrefs.GetInt ("wave_no") == 1) {
			if (PlayerPrefs.GetInt ("selected_level") == 0) {
				target = 5;
				Gun.ammo = 6;
				GameGUI.instance.showAmmo(Gun.ammo);
			} else {
				target = 9;
			}
			GameGUI.instance.showtarget (target, kill_in_wave);
			speed = 6f;
			print ("wave 1");
		} else if (PlayerPrefs.GetInt ("wave_no") == 2) {
			if (PlayerPrefs.GetInt ("selected_level") == 0) {
				target = 8;
				Gun.ammo = 9;
				GameGUI.instance.showAmmo(Gun.ammo);
			} else {
				target = 9;
			}
			speed = 6f;
			GameGUI.instance.showtarget (target, kill_in_wave);
			print ("wave 2");
		} else if (PlayerPrefs.GetInt ("wave_no") == 3) {
			if (PlayerPrefs.GetInt ("selected_level") == 0) {
				target = 10;
				Gun.ammo = 11;
				GameGUI.instance.showAmmo(Gun.ammo);
			} else {
				target = 9;
			}
			speed = 6f;
			GameGUI.instance.showtarget (target, kill_in_wave);
			print ("wave 3");
		} else if (PlayerPrefs.GetInt ("wave_no") == 4) {
			PlayerPrefs.SetInt ("location", 1);
			if (PlayerPrefs.GetInt ("selected_level") == 0) {
				target = 15;
				Gun.ammo = 16;
				GameGUI.instance.showAmmo(Gun.ammo);
			} else {
				target = 9;
			}
			speed = 8f;
			GameGUI.instance.showtarget (target, kill_in_wave);
			print ("wave 4");
		} else if (PlayerPrefs.GetInt ("wave_no") == 5) {
			if (PlayerPrefs.GetInt ("selected_level") == 0) {
				target = 20;
				Gun.ammo = 21;
				GameGUI.instance.showAmmo(Gun.ammo);
			} else {
				target = 9;
			}
			speed = 10f;
			GameGUI.instance.showtarget (target, kill_in_wave);
			print ("wave 5");
		} else if (PlayerPrefs.GetInt ("wave_no") == 6) {
			if (PlayerPrefs.GetInt ("selected_level") == 0) {
				target = 25;
				Gun.ammo = 26;
				GameGUI.instance.showAmmo(Gun.ammo);
			} else {
				target = 9;
			}
			speed = 10f;
			GameGUI.instance.showtarget (target, kill_in_wave);
			print ("wave 6");
		} else if (PlayerPrefs.GetInt ("wave_no") == 7) {
			PlayerPrefs.SetInt ("location", 2);
			if (PlayerPrefs.GetInt ("selected_level") == 0) {
				target = 30;
				Gun.ammo = 31;
				GameGUI.instance.showAmmo(Gun.ammo);
			} else {
				target = 9;
			}
			speed = 10f;
			GameGUI.instance.showtarget (target, kill_in_wave);
			print ("wave 7");
		} else if (PlayerPrefs.GetInt ("wave_no") == 8) {
				target = 35;
			Gun.ammo = 36;
			GameGUI.instance.showAmmo(Gun.ammo);
			speed = 10f;
			GameGUI.instance.showtarget (target, kill_in_wave);
			print ("wave 8");
		} else if (PlayerPrefs.GetInt ("wave_no") == 9) {
				target = 40;
			Gun.ammo = 41;
			GameGUI.instance.showAmmo(Gun.ammo);
			speed = 10f;
			GameGUI.instance.showtarget (target, kill_in_wave);
			print ("wave 9");
		}

		if(PlayerPrefs.GetInt ("selected_level") == 0)
		{
			// Wave 1 of level 0 reads "Hunt 5 Ducks With 6 Bullets".
			skiptext.text = "Hunt " + target + " Ducks With " + Gun.ammo + " Bullets";
		}else{
			skiptext.text = "Hunt Maximum Ducks to Earn Coins & Scores";
		}
    }

	void setGuncam () {
		gun_cam.SetActive (true);
		duck_cam.SetActive (false);
		canvas.SetActive (true);
	}

	/// <summary>
	/// Restoring the pose cached in Awake gives each flight the same view, even if something moved
	/// the camera last time.
	/// </summary>
	void setDuckcam () {
		duck_cam.transform.localRotation = duckcam_rotation;
		duck_cam.transform.localPosition = duckcam_position;
		canvas.SetActive (false);
		gun_cam.SetActive (false);
		duck_cam.SetActive (true);
		handle.resetRotation ();
		Invoke ("setGuncam", 6);

	}

    public void reset () {
		print ("reset");
		// Once the game is over nothing is reset, so the ducks stay where they are.
		if (!GameGUI.is_gameover) {

			skippanel.SetActive (false);
			Duck.speed = speed;
			killed = 0;

			// Level 1 clears the kill count on every flight. Level 0 clears it only when wave
			// runs.
			if (PlayerPrefs.GetInt ("selected_level") == 1) {
				kill_in_wave = 0;
				GameGUI.instance.showtarget (target, kill_in_wave);
			}

			Duck.direction = 0;
			GameGUI.instance.disablewhistlePopup ();
			// The integer Random.Range excludes its upper bound, so pathnum is 0, 1 or 2, and
			// every duck gets the same path.
			int pathnum = Random.Range (0, 3);
			print ("pathnum " + pathnum);

			for (int i = 0; i < ducks.Length; i++) {

				// Turns off Duckdive so a duck shot on the last flight stops sinking before it is
				// moved back.
				ducks [i].GetComponent<Duckdive> ().enabled = false;

				// Every duck except the last in the array gets its collider enabled.
				if (i != ducks.Length - 1) {
					ducks [i].GetComponent<BoxCollider> ().enabled = true;
				}

				ducks [i].GetComponent<Duck> ().selectpath (pathnum);

				ducks [i].GetComponent<Animation> ().Play ("fly", PlayMode.StopAll);
				ducks [i].position = start_positions [i];
				ducks [i].eulerAngles = new Vector3 (0f, 270f, 0f);
				ducks [i].GetComponent<Duck> ().enabled = true;

			}
			setDuckcam ();
		}
    }

	/// <summary>
	/// Cancels every pending Invoke on handle.movement, then calls its reset at once instead of
	/// waiting for the delay.
	/// </summary>
	public void skipbutton () {

		handle.movement.CancelInvoke ();
		handle.movement.reset ();
	}

}
