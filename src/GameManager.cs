using UnityEngine;

public class GameManager : MonoBehaviour {
	
	static public int level_no;
	static public int soldier_killed;
	static public int humvee_destroyed;
	static public int heli_destroyed;
	
	// Each level's coins count that level's kills alone.
	void Awake(){
		soldier_killed = 0;
		humvee_destroyed = 0;
		heli_destroyed = 0;
	}
}
