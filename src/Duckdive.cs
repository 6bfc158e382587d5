/*
 * Moves the object each frame along its local (0,-1,2) direction, scaled by 3 per second.
 */
using UnityEngine;

public class Duckdive : MonoBehaviour {
	
	Vector3 direction;

	void Start () {
		
		direction = new Vector3 (0, -1, 2);
		
	}
	
	
	void Update () {
		
		transform.Translate (direction * 3f * Time.deltaTime, Space.Self);
		
	}
}
