using UnityEngine;

public class array_start_pos : MonoBehaviour {
	// The level's yaw limits: (max, min, start angle).
	public Vector3 rot_x_limits;
}
