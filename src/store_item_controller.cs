/*
 * Carries out the in-game air strike and medic pack. Each use takes one from the saved count, then
 * pushes the saved air strike, medic pack and shield counts to the InGameGUI found in Start. An
 * air strike destroys every active soldier, humvee and heli and adds how many there were to the
 * level's kill counters.
 */
using UnityEngine;

public class store_item_controller : MonoBehaviour {
	
	InGameGUI gui_script;
	
	void Start () {
		gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
		calculate_variable_values();
	}
	
	public void calculate_variable_values(){
		gui_script.set_items_gui_values(PlayerPrefs.GetInt("air_strikes"),PlayerPrefs.GetInt("medic_packs"),PlayerPrefs.GetInt("shield_"+main_menu.shield_value.ToString()));
	}
	
	public void bombard_enemies(){
		PlayerPrefs.SetInt("air_strikes",PlayerPrefs.GetInt("air_strikes") - 1);
		GameManager.soldier_killed += destroy_all("soldier");
		GameManager.humvee_destroyed += destroy_all("humvee");
		GameManager.heli_destroyed += destroy_all("heli");
		calculate_variable_values();
	}
	
	public void use_medic_kit(){
		PlayerPrefs.SetInt("medic_packs",PlayerPrefs.GetInt("medic_packs") - 1);
		gui_script.health_changes(0);
		calculate_variable_values();
	}
	
	int destroy_all(string tag){
		GameObject[] enemies = GameObject.FindGameObjectsWithTag(tag);
		foreach(GameObject enemy in enemies){
			Destroy(enemy);
		}
		return enemies.Length;
	}
}
