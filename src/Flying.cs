/*
 * Flies the object toward a random waypoint in points at 5 units/s and turns it smoothly to face
 * that waypoint.
 */
using UnityEngine;

public class Flying : MonoBehaviour {
	
	public Transform[] points;
	int direction;
	float speed;
	
	
	void Start () {
		
		direction = UnityEngine.Random.Range(0, points.Length);
		speed = 5f;
		
	}
	
	void Update()
	{
		
		Quaternion rotation = Quaternion.LookRotation(points [direction].position - transform.position, Vector3.up);
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2.0f);
		transform.position = Vector3.MoveTowards (transform.position, points [direction].transform.position, Time.deltaTime * speed);
		
		// Within 9 units a new random index is drawn and may be the same one. In that case the
		// check passes again the next frame and redraws.
		if (Vector3.Distance (transform.position, points [direction].transform.position) < 9) {
			direction = UnityEngine.Random.Range(0, points.Length);
		}
	}
}
