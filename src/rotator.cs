using UnityEngine;

public class rotator : MonoBehaviour {

	public float xSpeed;
	public float ySpeed = 1f;
	public float zSpeed;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Speeds are in degrees per second, and scaling by deltaTime keeps the turn rate
		// frame-independent. The default turns 1 degree per second about Y.
		transform.Rotate (xSpeed * Time.deltaTime , ySpeed * Time.deltaTime , zSpeed * Time.deltaTime);
	}
}
