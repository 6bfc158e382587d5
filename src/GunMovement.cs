/*
 * Rotates the fps object by drag and keeps its angles inside the Inspector limits. Pitch follows
 * vertical drag above 1 pixel, and yaw follows horizontal drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class GunMovement : MonoBehaviour, IDragHandler
{
	// Start is called before the first frame update
	public GameObject fps;
	public float minx, maxx, miny, maxy;
	public float speedx = -10;
	public float speedy = 15;
	void Start()
	{

	}
	public void OnDrag(PointerEventData data)
	{
		fps.transform.Rotate((Mathf.Abs(data.delta.y) > 1.0f) ? data.delta.y * speedy * Time.deltaTime : 0, data.delta.x * speedx * Time.deltaTime, 0);
		// Roll is forced to 0 after each drag.
		fps.transform.eulerAngles = new Vector3(clamp(fps.transform.eulerAngles.x, miny, maxy), clamp(fps.transform.eulerAngles.y, minx, maxx), 0f);
	}

	/// <summary>
	/// Shifts angles above 180 into the range -180 to 180 so a limit can span 0. An angle of 350
	/// with limits -20 to 20 becomes -10, stays inside, and is returned as 350.
	/// </summary>
	float clamp(float angle, float min, float max)
	{
		if (angle > 180)
			angle -= 360;
		if (max > 180)
			max -= 360;
		if (min > 180)
			min -= 360;
		angle = Mathf.Clamp(angle, min, max);
		if (angle < 0)
			angle += 360;
		return angle;
	}

}
