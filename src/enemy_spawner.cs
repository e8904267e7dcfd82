/*
 * Holds only one static int, max_rockets.
 */
using UnityEngine;

public class enemy_spawner : MonoBehaviour {
	static public int max_rockets;
}
