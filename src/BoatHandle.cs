using UnityEngine;

/// <summary>
/// The boat that GunMovement turns. DuckHandle turns it back at each flock reset; movement is the
/// flock's DuckHandle.
/// </summary>
public class BoatHandle : MonoBehaviour {

	public DuckHandle movement;
	Quaternion startrotation;

	void Awake () {
		startrotation = transform.rotation;
	}

	public void resetRotation () {
		transform.rotation = startrotation;
	}
}
