/*
 * Draws and runs the coin shop while is_store_selected is set from outside. Item counts come from
 * saved prefs in Start or through set_count_ingame. Each purchase takes its price from saved
 * total_coins and saves one more item. Play and back close the shop and message the other
 * components of this object.
 */
using UnityEngine;

public class store : MonoBehaviour {
	
	[HideInInspector]
	public bool is_store_selected;
	public int medic_pack_price = 100;
	public int air_strike_price = 250;
	
	[Header("Store")]
	public Texture2D store_bg;
	public Rect 	coins_labelR;
	public GUIStyle medic_pack_buy_btn;
	public Rect 	medic_pack_buy_btnR;
	public Rect 	medic_pack_labelR;
	public GUIStyle air_strike_buy_btn;
	public Rect 	air_strike_buy_btnR;
	public Rect 	air_strike_labelR;
	public GUIStyle play_btn;
	public Rect 	play_btnR;
	public GUIStyle back_btn;
	public Rect 	back_btnR;
	public GUISkin skin;
	
	int medic_packs;
	int air_strikes;
	bool is_game_play;
	
	void Start () {
		medic_packs = PlayerPrefs.GetInt("medic_packs");
		air_strikes = PlayerPrefs.GetInt("air_strikes");
		// True only when an InGameGUI shares this object, which is how a level's shop is told
		// apart from the menu's.
		is_game_play = this.gameObject.GetComponent<InGameGUI>() != null;
	}
	
	public void set_count_ingame(int medic_packs, int air_strikes){
		this.medic_packs = medic_packs;
		this.air_strikes = air_strikes;
	}
	
	public void make_game_play_false(){
		is_game_play = false;
	}
	
	void OnGUI () {
		if(!is_store_selected){return;}
		
		// Scales a layout made for 1280 by 800 to the actual screen.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / 1280f, Screen.height / 800f, 1));
		GUI.DrawTexture(new Rect(0,0,1280,800),store_bg);
		GUI.Label(coins_labelR,PlayerPrefs.GetInt("total_coins").ToString(),skin.customStyles[4]);
		GUI.Label(medic_pack_labelR,medic_packs.ToString(),skin.customStyles[6]);
		GUI.Label(air_strike_labelR,air_strikes.ToString(),skin.customStyles[6]);
		
		if( GUI.Button(medic_pack_buy_btnR, string.Empty, medic_pack_buy_btn) && buy(medic_pack_price))
		{
			medic_packs = PlayerPrefs.GetInt("medic_packs") + 1;
			PlayerPrefs.SetInt("medic_packs",medic_packs);
		}
		
		if( GUI.Button(air_strike_buy_btnR, string.Empty, air_strike_buy_btn) && buy(air_strike_price))
		{
			air_strikes = PlayerPrefs.GetInt("air_strikes") + 1;
			PlayerPrefs.SetInt("air_strikes",air_strikes);
		}
		
		if( GUI.Button(play_btnR, string.Empty, play_btn))
		{
			is_store_selected = false;
			SendMessage(is_game_play ? "refresh_values" : "start_play");
		}
		
		if( GUI.Button(back_btnR, string.Empty, back_btn))
		{
			is_store_selected = false;
			if(is_game_play){
				SendMessage("refresh_values");
			}
		}
	}
	
	// Takes the price from the saved coins; with too few coins nothing is bought.
	bool buy(int price){
		int total_coins = PlayerPrefs.GetInt("total_coins");
		// With 300 coins, a medic pack at 100 leaves 200. An air strike at 250 then fails and the
		// coins stay as they were.
		if(total_coins < price){
			return false;
		}
		PlayerPrefs.SetInt("total_coins",total_coins - price);
		return true;
	}
}
