/*
 * Flies a duck through a path of waypoints copied from one of three arrays. The static direction
 * is the index into that path and also the flight step. It and the static speed are shared by
 * every Duck, so the first duck to come within 9 units of a waypoint moves all ducks to the next
 * step. The steps run 0, 1, 2. At step 2 the GameGUI whistle flag picks either step 4 and then 5,
 * or step 3. The last step of either branch calls DuckHandle.reset on the root object. Nothing
 * moves while GameGUI is paused.
 */
using UnityEngine;

public class Duck : MonoBehaviour {

    public Transform[] points, points1, points2;
    private Transform[] path;

    /// <summary>
    /// DuckHandle.reset sets this back to 0 for a new flight. Values above 5 match no branch, so
    /// the ducks stop moving.
    /// </summary>
    public static int direction;
    public static bool is_animate;
    /// <summary>
    /// DuckHandle.reset copies the wave speed in here, and the last legs raise it to 12.
    /// </summary>
    public static float speed;
    /// <summary>
    /// Only a duck with this set shows and hides the whistle popup, so one duck drives the GUI.
    /// </summary>
    public bool tempduck;
    float distance;

    void Start () {

        // path has points.Length slots. The step 5 branch reads path[5], so points needs at least
        // six entries, and points1 and points2 at least as many as points.
        path = new Transform[points.Length];

        selectpath (0);

        direction = 0;
        is_animate = true;
        speed = 8f;

        duckSpeed ();
    }


    /// <summary>
    /// Any num other than 0, 1 or 2 leaves path unchanged. DuckHandle passes Random.Range(0, 3),
    /// which gives 0 to 2.
    /// </summary>
    public void selectpath (int num) {
        if (num == 0) {
            for (int i = 0; i < points.Length; i++) {
                path [i] = points [i];
            }
        } else if (num == 1) {
            for (int i = 0; i < points.Length; i++) {
                path [i] = points1 [i];
            }
        } else if (num == 2) {
            for (int i = 0; i < points.Length; i++) {
                path [i] = points2 [i];
            }
        }
    }


    void duckSpeed () {
        // Gives each duck a random flap rate from 0.4 to 1.0, so the ducks do not flap in sync.
        GetComponent<Animation> () ["fly"].speed = Random.Range(0.4f, 1.0f);
        GetComponent<Animation> ().Play ("fly");
    }
		
    void Update () {

        if (!GameGUI.instance.is_pause) {
            if (direction == 0) {
                // A Slerp factor of deltaTime*2 turns the duck about 3.3% of the remaining angle
                // per frame at 60 fps, which eases the turn in. At speed 8, MoveTowards moves it
                // about 0.13 units per frame.
                Quaternion rotation = Quaternion.LookRotation (path [direction].position - transform.position);
                transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2.0f);
                transform.position = Vector3.MoveTowards (transform.position, path [direction].position, Time.deltaTime * speed);
                distance = Vector3.Distance (transform.position, path [direction].position);
                // The 9-unit radius lets the duck switch waypoints before it reaches one, so the
                // corners are rounded.
                if (distance < 9) {
                    direction = 1;
                }
            } else if (direction == 1) {
                Quaternion rotation = Quaternion.LookRotation (path [direction].position - transform.position);
                transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2.0f);
                transform.position = Vector3.MoveTowards (transform.position, path [direction].position, Time.deltaTime * speed);
                distance = Vector3.Distance (transform.position, path [direction].position);
                if (distance < 9) {
                    direction = 2;
                }
            } else if (direction == 2) {
                Quaternion rotation = Quaternion.LookRotation (path [direction].position - transform.position);

                // Skips the Slerp once the duck already faces the waypoint exactly.
                if (transform.rotation != rotation) {
                    transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2.0f);
                }

                transform.position = Vector3.MoveTowards (transform.position, path [direction].position, Time.deltaTime * speed);
                distance = Vector3.Distance (transform.position, path [direction].position);

                // Runs on every frame of step 2, so the popup stays up for the whole leg.
                if (tempduck) {
                    GameGUI.instance.enableWhistlePopup ();
                }

                // The whistle flag read on arrival decides the branch: set leads to steps 4 and 5,
                // unset leads to step 3 at speed 12.
                if (distance < 9) {
                    if (GameGUI.instance.is_whistle) {
                        direction = 4;
                    }else{
                        direction = 3;
                        speed = 12f;
                    }
                }


            } else if (direction == 3) {
                Quaternion rotation = Quaternion.LookRotation (path [direction].position - transform.position);
                transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2.0f);
                transform.position = Vector3.MoveTowards (transform.position, path [direction].position, Time.deltaTime * speed);
                distance = Vector3.Distance (transform.position, path [direction].position);

                if (tempduck) {
                    GameGUI.instance.disablewhistlePopup ();
                }

                // This fires on every frame the duck is within range. DuckHandle.reset ends it by
                // setting direction to 0, but only when the game is not over.
                if (distance < 9) {
                    transform.root.GetComponent<DuckHandle> ().reset ();
                    print ("reset called");
                }
            } else if (direction == 4) {

                Quaternion rotation = Quaternion.LookRotation (path [direction].position - transform.position);
                transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2.0f);
                transform.position = Vector3.MoveTowards (transform.position, path [direction].position, Time.deltaTime * speed);
                distance = Vector3.Distance (transform.position, path [direction].position);
                if (distance < 9) {
                    direction = 5;
                    speed = 12f;
                }
            } else if (direction == 5) {

                Quaternion rotation = Quaternion.LookRotation (path [direction].position - transform.position);
                transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2.0f);
                transform.position = Vector3.MoveTowards (transform.position, path [direction].position, Time.deltaTime * speed);
                distance = Vector3.Distance (transform.position, path [direction].position);
                if (distance < 9) {
                    transform.root.GetComponent<DuckHandle> ().reset ();
                    print ("reset called");
                }
            }
        }




    }
}
