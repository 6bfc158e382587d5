/*
 * Moves this object toward target each frame while is_invoked is set, and on arrival spawns the
 * particle prefab once and ends the shot. oNN starts a shot by hiding the gun camera and canvas,
 * turning on cam1 when is_cam1 is set, and activating this object. startmovement re-arms the
 * flight. After 0.1 s oFF undoes oNN and puts this object and cam1 back to the poses cached in
 * Start. With is_cam1 the selected gun's duckdie runs and a DuckHandle reset follows only if
 * is_reset is set; otherwise the target's parent plays its death animation and the reset always
 * follows after 2 s.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public Transform target;
    public GameObject gun_cam;
    public DuckHandle handle;
    public GameObject canvas;
    public GameObject particle;
    public GameObject cam1;
    public bool is_cam1;

    [HideInInspector]	//script to not show in inspector
    public bool is_reset;

    [HideInInspector]
    public float anim_speed;

    [HideInInspector]
    public bool is_invoked = true;

    public static float bullet_speed = 15;
    Vector3 temp_pos, temp_cam_pos;
    Quaternion temp_rot, temp_cam_rot;

    public Gun[] gun;

    void Start()
    {
        temp_pos = transform.position;
        temp_rot = transform.rotation;
        if(cam1)
        {
            temp_cam_pos = cam1.transform.localPosition;
            temp_cam_rot = cam1.transform.localRotation;
        }
    }

    void Update()
    {
        // MoveTowards never overshoots, so the distance shrinks to within 0.1 and the arrival
        // branch runs. At 15 units/s and 60 fps each step is 0.25 units.
        if (Vector3.Distance(transform.position, target.position) > 0.1f) {
            if (is_invoked) {
                transform.position = Vector3.MoveTowards(transform.position, target.position,
                                     bullet_speed * Time.deltaTime);
            }
            print ("follow");

        } else if (is_invoked) {
            // Clearing the flag makes the arrival branch run only once, until startmovement sets
            // it again.
            is_invoked = false;
            Instantiate (particle, target.position, Quaternion.identity);
            Invoke ("oFF", 0.1f);
            if (is_cam1)
            {
                // The gun array index comes from the stored "selected_gun" preference, so that
                // value must be a valid index into gun.
                gun[PlayerPrefs.GetInt("selected_gun")].duckdie();

                if (is_reset) {
                    print ("reset called");
                    is_reset = false;
                    Invoke ("reset", 2);
                }


            }
            else
            {
                target.parent.GetComponent<Animation> ().Play ("inAirDeath", PlayMode.StopAll);
                // Sets the playback speed of the parent's "fly" clip to anim_speed while the death
                // clip plays.
                target.parent.GetComponent<Animation> () ["fly"].speed = anim_speed;
                Invoke ("oFF", 0.1f);
                Invoke ("reset", 2);
            }
        }
    }

    void reset () {
        handle.reset ();
    }

    public void oNN() {
        gun_cam.GetComponent<Camera> ().enabled = false;
        canvas.SetActive (false);
        if (is_cam1) {
            cam1.SetActive (true);
        }
        gameObject.SetActive (true);
    }

    /// <summary>
    /// Called through Invoke by name, so renaming it breaks the delayed calls in Update.
    /// </summary>
    void oFF() {
        gun_cam.GetComponent<Camera> ().enabled = true;
        canvas.SetActive (true);
        transform.position = temp_pos;
        transform.rotation = temp_rot;

        cam1.transform.localPosition = temp_cam_pos;
        cam1.transform.localRotation = temp_cam_rot;


        if (is_cam1) {
            cam1.SetActive (false);
        }
        gameObject.SetActive (false);
    }

    public void startmovement () {
        is_invoked = true;
    }


}
