/*
 * On Start, turns on every direct child of this object.
 */
using UnityEngine;

public class WPSetting : MonoBehaviour {

	void Start () {
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).gameObject.SetActive (true);
		}
	}
}
