/*
 * Sets up and runs one race. Start applies the saved paint and wheel colors to materials and picks
 * one of nine tracks by a random index that selects matching children of the track, start and map
 * parents. It places ten perks on distinct track waypoints, spawns one or three opponents
 * depending on the "RaceType" pref, and sums the closed-loop waypoint length times three into
 * totalDistance. Start then launches two coroutines side by side: a four-second countdown, and
 * StartRace, which after the same four seconds hands the track to every car's Waypoints component,
 * unfreezes the cars, starts the timer and begins TestPosition. TestPosition reranks the cars
 * every second into pos and posText, and GameOver reads pos to fill the result panel and award
 * earnings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	/// <summary>
	/// Opponent prefabs; the four-car race instantiates indices 0, 1 and 2, and the rival race
	/// picks index 0 or 1.
	/// </summary>
	public Transform[] enemyVehical;

	public Transform playerPosition;

	public Transform track;
	public Transform startPos;
	public Transform perkPos;
	public Transform map;

	/// <summary>
	/// Holds the timer component that StartRace enables once the countdown ends.
	/// </summary>
	public Transform timestart;
	public Transform gameOver;

	/// <summary>
	/// Assigned only in StartRace from the object tagged "Player"; the game-over coroutines depend
	/// on it being set.
	/// </summary>
	private Transform player;
	

	/// <summary>
	/// Sized for the three opponents of a four-car race; only slot 0 is filled in a rival race.
	/// </summary>
	private Transform[] enemyInstances = new Transform[3];

	/// <summary>
	/// One index shared by track, startPos and map, so each needs at least nine children in the
	/// same order.
	/// </summary>
	private int trackIndex;
	private Transform currentTrack;
	private Transform currentStart;
	private Transform currentMap;

	public Text posText;
	/// <summary>
	/// Accumulated with += in Start, so any value set in the inspector is added to the computed
	/// length.
	/// </summary>
	public float totalDistance;

	[HideInInspector]
	public string[] pos = new string[4];
	[HideInInspector]
	public List<Transform> position  = new List<Transform>();

	public TextMesh raceText;
	

	/// <summary>
	/// Waypoint indices already given a perk, so no two perks share a waypoint.
	/// </summary>
	private List<int> randomlist = new List<int>();

	public Material[] carmaterial;
	public Material wheelmaterial;


	void Start () {


		// Resets this race's earnings so GameOver can add prize money on top of zero.
		PlayerPrefs.SetInt ("gameEarning", 0);

		// selectedColor values 0 to 4 map to red, grey, blue, green and yellow; any other value
		// leaves the material as it is. The material is chosen by the "Vehicle" pref, and because
		// the inspector-assigned asset is changed, every renderer sharing it changes too.
		if (PlayerPrefs.GetInt ("selectedColor") == 0) {
			carmaterial [PlayerPrefs.GetInt ("Vehicle")].SetColor ("_Color", Color.red);	
		} else if (PlayerPrefs.GetInt ("selectedColor") == 1) {
			carmaterial [PlayerPrefs.GetInt ("Vehicle")].SetColor ("_Color", Color.grey);	
		} else if (PlayerPrefs.GetInt ("selectedColor") == 2) {
			carmaterial [PlayerPrefs.GetInt ("Vehicle")].SetColor ("_Color", Color.blue);	
		} else if (PlayerPrefs.GetInt ("selectedColor") == 3) {
			carmaterial [PlayerPrefs.GetInt ("Vehicle")].SetColor ("_Color", Color.green);	
		} else if (PlayerPrefs.GetInt ("selectedColor") == 4) {
			carmaterial [PlayerPrefs.GetInt ("Vehicle")].SetColor ("_Color", Color.yellow);	
		}

		// The same 0 to 4 color mapping, applied to the single wheel material.
		if (PlayerPrefs.GetInt ("selectedDisk") == 0) {
			wheelmaterial.SetColor ("_Color", Color.red);	
		} else if (PlayerPrefs.GetInt ("selectedDisk") == 1) {
			wheelmaterial.SetColor ("_Color", Color.grey);	
		} else if (PlayerPrefs.GetInt ("selectedDisk") == 2) {
			wheelmaterial.SetColor ("_Color", Color.blue);	
		} else if (PlayerPrefs.GetInt ("selectedDisk") == 3) {
			wheelmaterial.SetColor ("_Color", Color.green);	
		} else if (PlayerPrefs.GetInt ("selectedDisk") == 4) {
			wheelmaterial.SetColor ("_Color", Color.yellow);	
		}




		// The integer overload excludes the upper bound, so trackIndex is 0 to 8.
		trackIndex = Random.Range(0, 9);
		currentTrack = track.GetChild (trackIndex);
		currentTrack.gameObject.SetActive (true);

		currentStart = startPos.GetChild (trackIndex);
		// The start layout has opponent spawn points in children 0 to 2 and the player spawn in
		// child 3.
		Transform startplayer1 = currentStart.GetChild (0);
		Transform startplayer2 = currentStart.GetChild (1);
		Transform startplayer3 = currentStart.GetChild (2);
		playerPosition.position = currentStart.GetChild (3).position;
		playerPosition.rotation = currentStart.GetChild (3).rotation;

		currentMap = map.GetChild (trackIndex);
		currentMap.gameObject.SetActive (true);


		// perkPos needs at least ten children, one per perk.
		for (int r = 0; r < 10; r++) {

			bool run = true;
			int rand = 0;

			while (run) {
				// The upper bound is exclusive, so the result runs from 0 to childCount - 2 and
				// the last waypoint never receives a perk. A repeated index loops back and draws
				// again.
				rand = Random.Range (0, currentTrack.childCount - 1);
				if (randomlist.Contains (rand)) {
					continue;
				} else {
					
					randomlist.Add (rand);
					run = false;
				}
			}


			// Copies only x and z from the waypoint and keeps each perk's own height.
			perkPos.GetChild (r).position = new Vector3 (currentTrack.GetChild (rand).position.x, perkPos.GetChild (r).position.y, currentTrack.GetChild (rand).position.z);
		}
		// Enabled only after every perk has been moved into place.
		perkPos.GetComponent<WPSetting> ().enabled = true;






		if (PlayerPrefs.GetString ("RaceType") == "rival") {
			// Random.Range(0, 2) yields 0 or 1. The single rival spawns at the third start point.
			enemyInstances [0] = (Transform)Object.Instantiate (enemyVehical [Random.Range (0, 2)], startplayer3.position, startplayer3.rotation);
			enemyInstances [0].gameObject.SetActive (true);
			posText.text = "2/2";
		} else {
			enemyInstances [0] = (Transform)Object.Instantiate (enemyVehical [0], startplayer1.position, startplayer1.rotation);
			enemyInstances [0].gameObject.SetActive (true);

			enemyInstances [1] = (Transform)Object.Instantiate (enemyVehical [1], startplayer2.position, startplayer2.rotation);
			enemyInstances [1].gameObject.SetActive (true);

			enemyInstances [2] = (Transform)Object.Instantiate (enemyVehical [2], startplayer3.position, startplayer3.rotation);
			enemyInstances [2].gameObject.SetActive (true);
		}

		// Both coroutines wait four seconds, so "GO!" appears just as the cars are released.
		StartCoroutine (raceCountdown ());
		StartCoroutine (StartRace ());


		// Sums segments between consecutive waypoints, plus the segment from the last waypoint
		// back to the first. For example, four corners of a 10-unit square give 40, and the
		// multiplication below makes totalDistance 120.
		for (int i = 0; i < currentTrack.childCount; i++) {
			

			if (i == currentTrack.childCount-1) {
				totalDistance += Vector3.Distance (currentTrack.GetChild(i).position, currentTrack.GetChild(0).position);
			} else {
				totalDistance += Vector3.Distance (currentTrack.GetChild(i).position, currentTrack.GetChild(i+1).position);
			}


		}

		totalDistance = totalDistance *3;

	}


	/// <summary>
	/// min and sec are the player's time and are shown without zero padding, so 2 minutes 7 seconds
	/// reads "2:7".
	/// </summary>
	public void GameOver (int min, int sec) {

		if (PlayerPrefs.GetString ("RaceType") == "rival") {



			// In the rival panel, children 1 and 4 hold the two names and children 2 and 5 hold
			// their times.
			gameOver.GetChild (1).GetComponent<Text> ().text = pos [0];
			gameOver.GetChild (4).GetComponent<Text> ().text = pos [1];

			// Only a win pays in a rival race, 5000. The opponent's time is filled in relative to
			// the player's minutes; with min = 2 it shows "3:33".
			if (pos [0] == "Player" || pos [0] == "Player1") {
				PlayerPrefs.SetInt("gameEarning",PlayerPrefs.GetInt("gameEarning")+5000);
				gameOver.GetChild (2).GetComponent<Text> ().text =  min.ToString() + ":" + sec.ToString();
				gameOver.GetChild (2).GetComponent<Text> ().color = Color.green;
				gameOver.GetChild (5).GetComponent<Text>().text = (min+1).ToString() + ":33";
			} else if (pos [1] == "Player" || pos [1] == "Player1") {
				gameOver.GetChild (2).GetComponent<Text> ().text = (min-1).ToString()+":12";
				gameOver.GetChild (5).GetComponent<Text>().text = min.ToString() + ":" + sec.ToString();
				gameOver.GetChild (5).GetComponent<Text> ().color = Color.green;
			}

			
			StartCoroutine (waitGameOverRival());
		} else {

			// In the four-car panel, names sit at children 1, 4, 7 and 10 and times at 2, 5, 8 and
			// 11, three children per row.
			gameOver.GetChild(1).GetComponent<Text>().text = pos[0];
			gameOver.GetChild(4).GetComponent<Text>().text = pos[1];
			gameOver.GetChild(7).GetComponent<Text>().text = pos[2];
			gameOver.GetChild(10).GetComponent<Text>().text = pos[3];







			// Prize money is 5000, 2500 or 1000 for first to third place and nothing for fourth.
			// The player's name is turned green, and the other cars' times are generated around
			// the player's minutes so that they stay ordered by place.
			if (pos[0] == "Player" || pos[0] == "Player1") {
				PlayerPrefs.SetInt("gameEarning",PlayerPrefs.GetInt("gameEarning")+5000);
				gameOver.GetChild(2).GetComponent<Text>().text =  min.ToString() + ":" + sec.ToString();
				gameOver.GetChild (1).GetComponent<Text> ().color = Color.green;
				gameOver.GetChild(5).GetComponent<Text>().text = (min+1).ToString() + ":25";
				gameOver.GetChild(8).GetComponent<Text>().text = (min+1).ToString() + ":38";
				gameOver.GetChild(11).GetComponent<Text>().text = (min+2).ToString() + ":53";
			} else if (pos[1] == "Player" || pos[1] == "Player1") {
				PlayerPrefs.SetInt("gameEarning",PlayerPrefs.GetInt("gameEarning")+2500);
				gameOver.GetChild(2).GetComponent<Text>().text = (min-1).ToString()+":10";
				gameOver.GetChild(5).GetComponent<Text>().text = min.ToString() + ":" + sec.ToString();
				gameOver.GetChild (4).GetComponent<Text> ().color = Color.green;
				gameOver.GetChild(8).GetComponent<Text>().text = (min+1).ToString() + ":16";
				gameOver.GetChild(11).GetComponent<Text>().text = (min+2).ToString() + ":42";
			} else if (pos[2] == "Player" || pos[2] == "Player1") {
				PlayerPrefs.SetInt("gameEarning",PlayerPrefs.GetInt("gameEarning")+1000);
				gameOver.GetChild(2).GetComponent<Text>().text =  (min-2).ToString() +":22";
				gameOver.GetChild(5).GetComponent<Text>().text = (min-1).ToString()+":36";
				gameOver.GetChild(8).GetComponent<Text>().text = min.ToString() + ":" + sec.ToString();
				gameOver.GetChild (7).GetComponent<Text> ().color = Color.green;
				gameOver.GetChild(11).GetComponent<Text>().text = (min+1).ToString() + ":27";
			} else if (pos[3] == "Player" || pos[3] == "Player1") {
				gameOver.GetChild(2).GetComponent<Text>().text =  (min-2).ToString() + ":41";
				gameOver.GetChild(5).GetComponent<Text>().text = (min-1).ToString() + ":06";
				gameOver.GetChild(8).GetComponent<Text>().text = (min-1).ToString() + ":18";
				gameOver.GetChild(11).GetComponent<Text>().text = min.ToString() + ":" + sec.ToString();
				gameOver.GetChild (10).GetComponent<Text> ().color = Color.green;
			}
					

			StartCoroutine(waitGameOverAnime());
		}
		// gameEarning holds only this race's prize because Start zeroed it. The same amount is
		// then added to the running TotalEarning.
		gameOver.GetChild(14).GetChild(0).GetComponent<Text>().text = "$" + PlayerPrefs.GetInt("gameEarning");
		PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") + PlayerPrefs.GetInt("gameEarning"));
	}


	/// <summary>
	/// Waits four seconds before hiding the player car and revealing the panel. It needs StartRace
	/// to have assigned player.
	/// </summary>
	IEnumerator waitGameOverRival () {
		yield return new WaitForSeconds (4);
		player.gameObject.SetActive (false);
		StartCoroutine (gameOverRival ());
		// Relies on an active object named "CanvasCamera" that has at least one child.
		GameObject.Find ("CanvasCamera").transform.GetChild (0).gameObject.SetActive (true);


		if (Application.platform == RuntimePlatform.Android) {
		}

	}

	IEnumerator gameOverRival () {
		gameOver.gameObject.SetActive (true);
		int i = 0;

		// i takes the values 0 and 3, so children 0 to 5 appear in two batches half a second
		// apart. Children 12 to 14 then appear together, and children 6 to 11 are left as they
		// are.
		while (i < 4) {
			
			gameOver.GetChild (i).gameObject.SetActive (true);
			gameOver.GetChild (i + 1).gameObject.SetActive (true);
			gameOver.GetChild (i + 2).gameObject.SetActive (true);
				


			yield return new WaitForSeconds (0.5f);
			i = i + 3;
			}
		gameOver.GetChild(12).gameObject.SetActive(true);
		gameOver.GetChild(13).gameObject.SetActive(true);
		gameOver.GetChild(14).gameObject.SetActive(true);
	}




	/// <summary>
	/// Same delay and hand-off as waitGameOverRival, but it starts the four-car reveal.
	/// </summary>
	IEnumerator waitGameOverAnime () {
		yield return new WaitForSeconds (4);
		player.gameObject.SetActive (false);
		StartCoroutine (gameOverAnime ());
		GameObject.Find ("CanvasCamera").transform.GetChild (0).gameObject.SetActive (true);


		if (Application.platform == RuntimePlatform.Android) {
		}

	}


	IEnumerator gameOverAnime () {
		gameOver.gameObject.SetActive (true);
		int i = 0;

		// Reveals three children per half second at i = 0, 3, 6 and so on. childCount must be a
		// multiple of three, or GetChild(i + 1) or GetChild(i + 2) goes past the last child.
		while (i < gameOver.childCount) {
			gameOver.GetChild (i).gameObject.SetActive (true);
			gameOver.GetChild (i+1).gameObject.SetActive (true);
			gameOver.GetChild (i+2).gameObject.SetActive (true);

			yield return new WaitForSeconds (0.5f);
			i = i + 3;
		}
	}





	IEnumerator raceCountdown () {
		int i;

		// Shows 3, 2, 1 and then "GO!", one per second, for four seconds in total.
		for (i = 3; i >= 0; i--) {
			if (i == 0) {
				raceText.text = "GO!";
			} else {
				raceText.text = i.ToString ();
			}


			yield return new WaitForSeconds (1);
		}
	}



	/// <summary>
	/// The cars stay kinematic until this point, so they cannot move during the countdown.
	/// </summary>
	IEnumerator StartRace () {
		yield return new WaitForSeconds (4);


		if (PlayerPrefs.GetString ("RaceType") == "rival") {
			enemyInstances [0].GetChild(0).GetComponent<Waypoints> ().target = currentTrack;
			// The integer overload gives a speed from 55 to 69. In the four-car race, speed keeps
			// its prefab value.
			enemyInstances[0].GetChild(0).GetComponent<Waypoints>().speed = Random.Range(55,70);
			enemyInstances [0].GetChild(0).GetComponent<Waypoints>().enabled = true;
			enemyInstances [0].GetChild(0).GetComponent<Rigidbody>().isKinematic = false;
			// The renames set the names that land in pos and on the result panel.
			enemyInstances [0].GetChild (0).transform.name = "Rival";

		} else {
			enemyInstances [0].GetChild(0).GetComponent<Waypoints> ().target = currentTrack;
			enemyInstances [0].GetChild(0).GetComponent<Waypoints>().enabled = true;
			enemyInstances [0].GetChild(0).GetComponent<Rigidbody>().isKinematic = false;
			enemyInstances [0].GetChild (0).transform.name = "Ricky";

			enemyInstances [1].GetChild(0).GetComponent<Waypoints> ().target = currentTrack;
			enemyInstances [1].GetChild(0).GetComponent<Waypoints>().enabled = true;
			enemyInstances [1].GetChild(0).GetComponent<Rigidbody>().isKinematic = false;
			enemyInstances [1].GetChild (0).transform.name = "Mendoza";

			enemyInstances [2].GetChild(0).GetComponent<Waypoints> ().target = currentTrack;
			enemyInstances [2].GetChild(0).GetComponent<Waypoints>().enabled = true;
			enemyInstances [2].GetChild(0).GetComponent<Rigidbody>().isKinematic = false;
			enemyInstances [2].GetChild (0).transform.name = "Luther";
		}

		player = GameObject.FindGameObjectWithTag ("Player").transform;
		player.GetComponent<Waypoints>().target = currentTrack;
		player.GetComponent<Waypoints>().enabled = true;
		player.GetComponent<Rigidbody>().isKinematic = false;


		// The Monster Truck 4 clone becomes "Player1" and every other car becomes "Player". This
		// is why each name check accepts both.
		if (player.transform.name== "Monster Truck 4(Clone)") {
			player.transform.name= "Player1";
		} else {
			player.transform.name= "Player";
		}

		timestart.GetComponent<timer> ().enabled = true;

		// Hides the whole hierarchy that holds the countdown text.
		raceText.transform.root.gameObject.SetActive (false);



		StartCoroutine (TestPosition ());
	}

	/// <summary>
	/// Sorts the list in place in ascending order of distanceTravelCar, so the smallest value ends
	/// up first. It returns the same list.
	/// </summary>
	public List<Transform> bubblesort(List<Transform> a)
	{
		// bubble sort outer loop
		for(int i = 1; i <= a.Count; i++)
		{
			for(int j = 0; j < a.Count - i; j++)
			{
				if ( (a[j].GetComponent<Waypoints>().distanceTravelCar() > a[j+1].GetComponent<Waypoints>().distanceTravelCar()) )
				{
					// swap
					Transform temp = a[j];
					a[j] = a[j+1];
					a[j+1] = temp;
				}
			}
		}
		return a;
	}


	/// <summary>
	/// Ranks the cars once a second by distanceTravelCar and then starts a fresh copy of itself, so
	/// it repeats until the component stops.
	/// </summary>
	IEnumerator Positioning () {
		yield return new WaitForSeconds (1f);







		if (PlayerPrefs.GetString ("RaceType") == "rival") {





			position.Add (enemyInstances [0].GetChild (0));
			position.Add (player);

			// A lower distanceTravelCar ranks first; a tie puts the player first.
			if (position [0].GetComponent<Waypoints> ().distanceTravelCar () < position [1].GetComponent<Waypoints> ().distanceTravelCar ()) {
				pos [0] = position [0].name;
				pos [1] = position [1].name;
			} else {
				pos [0] = position [1].name;
				pos [1] = position [0].name;
			}


			if (pos [0] == "Player" || pos [0] == "Player1") {
				posText.text = "1/2";
			} else {
				posText.text = "2/2";					
			}
		} else {

			position.Add (enemyInstances [0].GetChild (0));
			position.Add (enemyInstances [1].GetChild (0));
			position.Add (enemyInstances [2].GetChild (0));
			position.Add (player);

			// After sorting, position order is race order, so pos[k] holds the name in place k +
			// 1.
			position = bubblesort (position);

			pos [0] = position [0].name;
			pos [1] = position [1].name;
			pos [2] = position [2].name;
			pos [3] = position [3].name;





			// Finds the player's slot. For example, index 2 displays "3/4".
			for(int i=0;i<pos.Length;i++)
			{
				if(pos[i] == "Player" || pos[i] == "Player1")
				{
					posText.text = (i + 1).ToString() + "/4";
				}
			} 

			position.Clear ();

		}
		StartCoroutine (Positioning ());
	}







	/// <summary>
	/// Ranks the same way as Positioning but orders the four-car race with chkLap. It re-starts
	/// itself after each one-second pass.
	/// </summary>
	IEnumerator TestPosition () {
		yield return new WaitForSeconds (1f);




		if (PlayerPrefs.GetString ("RaceType") == "rival") {





			position.Add (enemyInstances [0].GetChild (0));
			position.Add (player);

			if (position [0].GetComponent<Waypoints> ().distanceTravelCar () < position [1].GetComponent<Waypoints> ().distanceTravelCar ()) {
				pos [0] = position [0].name;
				pos [1] = position [1].name;
			} else {
				pos [0] = position [1].name;
				pos [1] = position [0].name;
			}


			if (pos [0] == "Player" || pos [0] == "Player1") {
				posText.text = "1/2";
			} else {
				posText.text = "2/2";					
			}
		} else {

			position.Add (enemyInstances [0].GetChild (0));
			position.Add (enemyInstances [1].GetChild (0));
			position.Add (enemyInstances [2].GetChild (0));
			position.Add (player);

			position = chkLap (position);

			pos [0] = position [0].name;
			pos [1] = position [1].name;
			pos [2] = position [2].name;
			pos [3] = position [3].name;


			for(int i=0;i<pos.Length;i++)
			{
				if(pos[i] == "Player" || pos[i] == "Player1")
				{
					posText.text = (i + 1).ToString() + "/4";
				}
			} 

			// Cleared so the next pass begins with exactly four entries.
			position.Clear ();
		}


		StartCoroutine (TestPosition ());
	}
		





	/// <summary>
	/// Bubble sort that puts the race leader first. Cars are ordered by more laps covered, then by
	/// a higher waypoint index, then by a shorter distance to the next waypoint. For example, two
	/// cars on lap 2 at waypoints 5 and 7 are ordered 7 before 5. The outer loop's final pass has
	/// an inner bound of 0 and does nothing.
	/// </summary>
	public List<Transform> chkLap (List<Transform> a)
	{
		// bubble sort outer loop
		for(int i = 1; i <= a.Count; i++)
		{
			for(int j = 0; j < a.Count - i; j++)
			{
				if( (a[j].GetComponent<Waypoints>().lapcoverd < a[j+1].GetComponent<Waypoints>().lapcoverd) )
				{
					// swap
					Transform temp = a[j];
					a[j] = a[j+1];
					a[j+1] = temp;
				}
				else if(a[j].GetComponent<Waypoints>().lapcoverd == a[j+1].GetComponent<Waypoints>().lapcoverd)
				{
					if(a[j].GetComponent<Waypoints>().waypoint < a[j+1].GetComponent<Waypoints>().waypoint)
					{
						Transform temp = a[j];
						a[j] = a[j+1];
						a[j+1] = temp;
					} else if(a[j].GetComponent<Waypoints>().waypoint == a[j+1].GetComponent<Waypoints>().waypoint && a[j].GetComponent<Waypoints>().DistanceFromNextWayPoint() > a[j+1].GetComponent<Waypoints>().DistanceFromNextWayPoint()) {
						Transform temp = a[j];
						a[j] = a[j+1];
						a[j+1] = temp;
					}
				}
			}
		}
		return a;
	}
}
