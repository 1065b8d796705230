/*
 * Shows elapsed time as minutes and two-digit seconds, so 75 s reads 1:15, and once the Player has
 * three laps calls GameOver and disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class timer : MonoBehaviour {

	private float time;

	void Update () {
		time += Time.deltaTime;
		int min = (int)time / 60;
		int sec = (int)time % 60;
		GetComponent<Text> ().text = min + ":" + sec.ToString ("00");

		if (GameObject.FindGameObjectWithTag ("Player").GetComponent<Waypoints> ().lapcoverd >= 3) {
			GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ().GameOver (min, sec);
			enabled = false;
		}
	}
}
