/*
 * Holds one static flag, Zooming, which the tests set and clear.
 */
using UnityEngine;

public class Gun : MonoBehaviour {
	static public bool Zooming;
}
