/*
 * Holds one health value for other scripts to set and read.
 */
using UnityEngine;

public class Damage : MonoBehaviour {
	public float health;
}
