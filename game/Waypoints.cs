/*
 * Moves this object toward its target's children in order, advancing within 5 units of each and
 * counting a lap on wrapping back to 0, and measures race progress.
 */
using UnityEngine;

public class Waypoints : MonoBehaviour {

	public Transform target;
	public float speed;
	public int waypoint;
	public int lapcoverd;

	private const float reach = 5f;

	void Update () {
		Vector3 next = target.GetChild (waypoint).position;
		if (speed > 0) {
			transform.position = Vector3.MoveTowards (transform.position, next, speed * Time.deltaTime);
		}

		if (Vector3.Distance (transform.position, next) < reach) {
			waypoint++;
			if (waypoint == target.childCount) {
				waypoint = 0;
				lapcoverd++;
			}
		}
	}

	public float DistanceFromNextWayPoint () {
		return Vector3.Distance (transform.position, target.GetChild (waypoint).position);
	}

	public float distanceTravelCar () {
		float totalDistance = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ().totalDistance;
		// With totalDistance spanning three laps, covered is the whole laps plus the legs up to
		// the next waypoint, minus the gap to it; the result returned is the distance still to
		// drive.
		float covered = lapcoverd * totalDistance / 3 - DistanceFromNextWayPoint ();

		for (int i = 0; i < waypoint; i++) {
			covered += Vector3.Distance (target.GetChild (i).position, target.GetChild (i + 1).position);
		}
		return totalDistance - covered;
	}
}
