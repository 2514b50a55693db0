// Stand-in for the waypoint mover hoMove: StartMove moves the object along its waypoints at its speed,
// frame by frame, looping; Stop halts it.
using UnityEngine;

public class hoMove : MonoBehaviour
{
	public Vector3[] waypoints;
	public float speed = 5;
	bool moving;
	int next;

	public void StartMove ()
	{
		moving = true;
		next = 0;
	}

	public void Stop () { moving = false; }

	void Update ()
	{
		if (!moving || waypoints.Length == 0)
			return;
		Vector3 toNext = waypoints[next] - transform.position;
		float step = speed * Time.deltaTime;
		if (toNext.magnitude > step) {
			transform.position += toNext.normalized * step;
		} else {
			transform.position = waypoints[next];
			next = (next + 1) % waypoints.Length;
		}
	}
}
