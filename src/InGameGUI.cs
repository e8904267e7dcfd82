/*
 * Draws the in-level HUD with immediate-mode GUI and runs a three-state screen machine held in
 * Mode: 0 is play, 1 is paused and 2 is level end. Other scripts push state in through
 * game_is_ended, health_changes and set_items_gui_values. The end path scores the level and writes
 * coins, unlocked levels and saved missiles to PlayerPrefs. After 0.2 s it switches to Mode 2, and
 * after 0.25 s it decides whether a rate-us prompt covers the win panel. Layouts are authored for
 * 1280x800 and scaled to the real screen, and nothing draws while the store component on the same
 * object has is_store_selected set.
 */
using UnityEngine;
using System.Collections;

public class InGameGUI : MonoBehaviour {	
	/// <summary>
	/// Static, so it is shared by every instance and survives scene reloads; it goes up only when
	/// show_ads finds an ads object.
	/// </summary>
	static public int ads_counter = 0;
	
	[HideInInspector]
	public int 		Mode = 0;
	[HideInInspector]
	public int		rocket_remaining;
	/// <summary>
	/// Reference resolution. OnGUI divides the screen size by these values, so a 1920x1200 screen
	/// gives rx = ry = 1.5.
	/// </summary>
	float native_width = 1280;
	float native_height = 800;
	/// <summary>
	/// Latches the first game_is_ended call, so any later win or loss report is ignored.
	/// </summary>
	bool is_game_ended = false;
	bool game_status;	
	public GameObject rocket_launcher_obj;
	public int total_level_rockets;
	int soldier_killed;
	int humvee_destroyed;
	int heli_destroyed;
	int total_coins;
	int player_health;
	int level_no;
	int failure_rand = 0;
	int total_air_strikes;	
	int total_shields;
	int total_medic_packs;
	store_item_controller store_controller;
	/// <summary>
	/// Holds the health above 100 reported by health_changes; the shield icon and number are drawn
	/// only while it is positive.
	/// </summary>
	int shield_value = 0;
	store store_script;
	/// <summary>
	/// Missile count saved in PlayerPrefs when the scene started; refresh_values compares the
	/// current saved count against it.
	/// </summary>
	int last_saved_missile_count;
	int store_random_help_index; 
	[HideInInspector]
	public bool  	should_show_crosshair = false;	
	[HideInInspector]
	public 	bool 	red_cross_hair;	
	/// <summary>
	/// Health starts at 100 so the HUD shows a value before health_changes first runs; the screen
	/// is also kept awake and forced to landscape.
	/// </summary>
	void Awake(){
		Mode = 0;
		player_health = 100;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Screen.orientation = ScreenOrientation.Landscape;		
	}
	GameObject gui_buttons;
	
	
	
	void Start () {
		// The store component must sit on this same GameObject, and an object tagged
		// air_strike_controller must exist, or later calls on store_script and store_controller
		// fail; gui_buttons and ads_obj are optional and null-checked where used.
		store_script = this.gameObject.GetComponent<store>();
		level_no = GameManager.level_no; 
		
		
		total_level_rockets = enemy_spawner.max_rockets; 
		store_controller = GameObject.FindGameObjectWithTag("air_strike_controller").GetComponent<store_item_controller>();
	
		last_saved_missile_count = PlayerPrefs.GetInt("saved_missiles",0);
		// Firing stays blocked until the permit_to_fire coroutine sets this after its delay.
		can_fire = false;
		
		
		
		gui_buttons = GameObject.FindGameObjectWithTag("gui_buttons");
		
		if(GameObject.FindGameObjectWithTag("ads_obj")!=null){
		ads_obj = GameObject.FindGameObjectWithTag("ads_obj");
			}	
		red_cross_hair = false;
		// Seeds the key with 0 only on the first run and leaves any existing value alone.
		if(!PlayerPrefs.HasKey("video_watched")){
	 PlayerPrefs.SetInt("video_watched",0);			
		}
	}
	
	void Update(){
		// Escape dismisses only the rate-us prompt, which lets the win panel draw on the next
		// pass.
		if(Input.GetKeyUp(KeyCode.Escape) && should_show_rate_us){
			should_show_rate_us = false;
		}
	}
	
	GameObject ads_obj;
	// GUI Styles
	[Header("*************")]
	[Header("*************")]
	[Header("InGame_Main")]
	public GUIStyle pause_btn;	
	public Rect		pause_btnR;
	public Texture2D health_label_tray;
	public Rect		health_label_trayR;
	public Texture2D	no_of_enemies_tray;
	public Rect		no_of_enemies_trayR;
	public Rect 	health_labelR;
	public Rect 	missile_labelR;
	public GUIStyle air_strike_btn; 
	public Rect 	air_strike_btnR;
	public Rect 	air_strike_labelR;
	public Texture2D shield_texture;
	public Rect 	shield_textureR;
	public Rect 	shield_labelR;
	public GUIStyle medic_pack_btn;
	public Rect 	medic_pack_btnR;
	public Rect 	medic_pack_lebelR;
	
	[Header("Pause_Screen")]
	[Header("*************")]
	[Header("*************")]
	public Texture2D black_trans_bg;
	public Texture2D pause_bg;
	public Rect		pause_bgR;
	public GUIStyle home_btn;
	public Rect 	home_btnR;
	public GUIStyle restart_btn; 
	public Rect 	restart_btnR;
	public GUIStyle resume_btn;
	public Rect 	resume_btnR;
	public Texture2D pause_text;
	public Rect 	pause_textR;
	
	[Header("*************")]
	[Header("*************")]
	[Header("Game_End_Win")]
	public Texture2D game_won_bg;
	public Rect		game_won_bgR;
	public Texture2D game_lost_bg;
	public Rect		game_lost_bgR;
	public Rect[] 	win_label_R;
	public GUIStyle next_btn;
	public Rect[] 	final_buttonsR;
	
	public Texture2D crosshair;
	public Texture2D red_crosshair_tex;
	public Rect 	crosshairR;
	
	[Header("*************")]
	[Header("Failure_Prompt")]
	[Header("*************")]
	public GUIStyle buy_btn;
	public Rect		buy_btnR;
	public Rect 	failure_restart_btnR;
	public Rect 	failure_home_btnR;
	public Rect 	failure_text_labelR;
	public Texture2D game_end_trans_bg;
	[Header("*************")]
	[Header("*************")]
	[Header("Rate_Us")]
	public Texture2D transparent_black;
	public Texture2D rate_us_bg;
	public Rect		rate_us_bgR;
	public GUIStyle rate_us_btn;
	public Rect		rate_us_btnR;
	public GUIStyle close_btn;
	public Rect 	close_btnR;
	bool		should_show_rate_us	;
	
	public GUISkin skin;
	
	string[] failure_string = new string[4] {
		"Losing health too soon?\nGet a med kit and last longer!",
		"Out of major firepower?\nVisit the armory to get blasting\n at it again!",
		"Protect yourself from bullets\n with this Kevlar coated armor",
		"Feeling overwhelmed?\nOrder in the airforce to \n eliminate the resistance"
	};
	
	string more_games_link = "https://store.example/apps/developer?id=sample_studio";
	
	public GUIStyle		generic_more_games_btn;
	public Rect 		generic_more_game_btnR	= new Rect(0,0,100,100);
	
	// Used with rate us Iterator
	public static int rate_us_iterator = 1;
	void OnGUI () {
		
		// Returns before the scale matrix is set, so none of this HUD is drawn while the store is
		// open.
		if(store_script.is_store_selected){return;}
		
		float rx = Screen.width / native_width;
  		float ry = Screen.height / native_height; 
		
		// Every Rect below is in 1280x800 space, which is why the full-screen backgrounds use
		// literal 1280 by 800 rects.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1));	
		
		
		switch (Mode) {
			
			
			
			
			
			
			
			
			
			case 0:
				
			
				// Pause Button
				if( GUI.Button(pause_btnR, string.Empty, pause_btn))
				{
					// Hides the on-screen controls and freezes time before switching to the pause
					// menu; OnGUI still runs at timeScale 0, so the menu buttons keep working.
					if(gui_buttons!=null){
					gui_buttons.SetActive(false);
					}
					Time.timeScale = 0;
					Mode = 1;
					
					show_ads();
				}
				GUI.DrawTexture(health_label_trayR,health_label_tray);			
				GUI.DrawTexture(no_of_enemies_trayR,no_of_enemies_tray);
								GUI.Label(health_labelR,player_health.ToString(),skin.customStyles[4]);
				// The rect named for missiles displays GameManager.soldier_killed.
				GUI.Label(missile_labelR,GameManager.soldier_killed.ToString(),skin.customStyles[4]);
				

				if( GUI.Button(air_strike_btnR, string.Empty, air_strike_btn))
				{
					// With strikes in stock, asks the controller to bombard and the main camera to
					// play its request sound; RequireReceiver logs an error if nothing handles
					// that message. With none in stock, passes the current counts to the store and
					// opens it. The counts here only change through set_items_gui_values.
					if(total_air_strikes>0){
					store_controller.bombard_enemies();
					 Camera.main.SendMessage("play_request_air_strike",SendMessageOptions.RequireReceiver);
					}else
					{
						store_script.set_count_ingame(total_medic_packs,total_air_strikes);
						store_script.is_store_selected = true;
						}
				}
				GUI.Label(air_strike_labelR,total_air_strikes.ToString(),skin.customStyles[6]);
				
				if(shield_value>0){
				GUI.DrawTexture(shield_textureR,shield_texture);
				GUI.Label(shield_labelR,shield_value.ToString(),skin.customStyles[4]);				
				}
				
				if( GUI.Button(medic_pack_btnR, string.Empty, medic_pack_btn))
				{
					// Same pattern as the air strike: use a kit if one is counted, otherwise open
					// the store with the current counts.
					if(total_medic_packs>0){
					store_controller.use_medic_kit();
					}else{
					store_script.set_count_ingame(total_medic_packs,total_air_strikes);
					store_script.is_store_selected = true;
						}
				}
				GUI.Label(medic_pack_lebelR,total_medic_packs.ToString(),skin.customStyles[6]);

				break;
			case 1:
				
				GUI.DrawTexture(new Rect(0,0,1280,800),black_trans_bg);
				GUI.DrawTexture(pause_bgR,pause_bg);
				
				if( GUI.Button(resume_btnR, string.Empty, resume_btn))
				{
					// Undoes the pause step by step: restores time, returns to the play HUD and
					// re-shows the on-screen controls.
					Time.timeScale = 1;
					Mode = 0;
					if(gui_buttons!=null){
						gui_buttons.SetActive(true);
					}

				}		
									
				if( GUI.Button(restart_btnR, string.Empty, restart_btn))
				{
					// timeScale is global and survives a scene load, so it is reset before every
					// reload or menu load, or the next scene would start frozen.
					Time.timeScale = 1;
					Application.LoadLevel(Application.loadedLevel);
				}
				
				if( GUI.Button(home_btnR, string.Empty, home_btn))
				{
					Time.timeScale = 1;
					Application.LoadLevel("main_menu");
				}				
				break;
			case 2:
			
			GUI.DrawTexture(new Rect(0,0,1280,800),game_end_trans_bg);
			
						if(game_status){
							// game won
							
							if(should_show_rate_us){
								
							
							GUI.DrawTexture(rate_us_bgR,rate_us_bg);
				if( GUI.Button(rate_us_btnR, string.Empty, rate_us_btn))
				{
					// Once set, this key blocks every later rate-us prompt.
					PlayerPrefs.SetInt("rate_us_pressed",1);
					should_show_rate_us = false;
			Application.OpenURL(main_menu.rate_us_string);
				}
								if( GUI.Button(close_btnR, string.Empty, close_btn))
				{
					should_show_rate_us = false;
				}
								return;
							}
							
							
							GUI.DrawTexture(game_won_bgR,game_won_bg);	
				GUI.Label(win_label_R[3],total_coins.ToString(),skin.customStyles[19]);						
				if( GUI.Button(final_buttonsR[0], string.Empty, home_btn))
				{
					Time.timeScale = 1;
					Application.LoadLevel("main_menu");
				}
				
				
				if( GUI.Button(final_buttonsR[1], string.Empty, rate_us_btn))
				{
					should_show_rate_us = false;
			Application.OpenURL(main_menu.rate_us_string);
				}
				
				// Advances the static GameManager.level_no and reloads the same scene; the
				// reloaded Start reads the new level from there.
				if( GUI.Button(final_buttonsR[2], string.Empty, next_btn))
				{
					Time.timeScale = 1;
					level_no++;
					GameManager.level_no = level_no;
					
					Debug.Log(level_no);
					Application.LoadLevel(Application.loadedLevel);
				}
				
						}else{
							// game end
							GUI.DrawTexture(game_lost_bgR,game_lost_bg);	
						// Opens the store without calling set_count_ingame, unlike the HUD
						// buttons.
						if( GUI.Button(buy_btnR, string.Empty, buy_btn))
						{
							store_script.is_store_selected = true;
							
						}
						
							if( GUI.Button(failure_home_btnR, string.Empty, home_btn))
				{
					Time.timeScale = 1;
					Application.LoadLevel("main_menu");
				}

				if( GUI.Button(failure_restart_btnR, string.Empty, restart_btn))
				{
					Time.timeScale = 1;
					Application.LoadLevel(Application.loadedLevel);
				}	
							
						}
				
			break;	
		}
		
		
			// Drawn after the switch in every mode, unless an earlier return skipped this pass.
			if( GUI.Button(generic_more_game_btnR, string.Empty, generic_more_games_btn))
			{
				Application.OpenURL(more_games_link);
			}
		
		

	}
	
	/// <summary>
	/// Order matters: game_status must be set before calculate_scores, which banks coins only on a
	/// win. The mode switch and rate-us check are delayed with Invoke, and both delays run on
	/// scaled time.
	/// </summary>
	public void game_is_ended(bool status){
		if(!is_game_ended){
		is_game_ended = true;			
		game_status = status;	
		calculate_scores();
		check_for_rockets();
		
		Invoke("make_game_end_mode",0.2f);
		if(gui_buttons!=null){
			gui_buttons.SetActive(false);
		}
		
		if(store_script!=null){
		 store_script.make_game_play_false();
		}
		
		
		Invoke("check_is_heyzap_avail",0.25f);
		
		show_ads();
		}
	}
	public void make_game_end_mode(){
			Mode = 2;
	}
	
	// Calculate Score;	
	public void calculate_scores(){
		
			
			soldier_killed = GameManager.soldier_killed;
			humvee_destroyed = GameManager.humvee_destroyed;
			heli_destroyed = GameManager.heli_destroyed;
			// Example: 7 soldiers, 2 humvees and 1 helicopter give 14 + 10 + 10 = 34 coins.
			total_coins = (soldier_killed * 2) + (humvee_destroyed * 5) + (heli_destroyed * 10);
		if(game_status)
		{
			
			int total_save_coins = PlayerPrefs.GetInt("total_coins");
			total_save_coins += total_coins;
			PlayerPrefs.SetInt("total_coins",total_save_coins);
			
			int levels_unlocked = PlayerPrefs.GetInt("levels_unlocked");
			// Unlocks at most one level per win, and only when this level is at or beyond the
			// stored count: winning level 3 with 3 unlocked stores 4, while replaying level 2
			// changes nothing.
			if(level_no>=levels_unlocked){				
				levels_unlocked++;				
				PlayerPrefs.SetInt("levels_unlocked",levels_unlocked);
			}
			
			Camera.main.SendMessage("play_mission_accomplish_sound",SendMessageOptions.RequireReceiver);
			
			
		}
	}	
	/// <summary>
	/// A negative overall_damage pushes health past 100, and the excess becomes the shield. A value
	/// of -20 gives health 100 and shield 20; a value of 130 gives -30, which is clamped to 0.
	/// </summary>
	public void 	health_changes(int overall_damage){
		
		player_health = 100 - overall_damage;		
		shield_value = 0;
		if(player_health>100){
		shield_value = player_health - 100;			
		player_health = 100;		
		}
		
		if(player_health<0){
		player_health = 0;			
		}
	}	
	public void check_for_rockets(){
		
		// Stores the smaller of the saved count and rocket_remaining: with 5 saved, 8 remaining
		// keeps 5, while 3 remaining stores 3.
		int currentRemainingRocket = PlayerPrefs.GetInt("saved_missiles",0);
		
		
		if(rocket_remaining>currentRemainingRocket){
			PlayerPrefs.SetInt("saved_missiles",currentRemainingRocket);
		}else{
			PlayerPrefs.SetInt("saved_missiles",rocket_remaining);
	}
		
		
	}	
	
	/// <summary>
	/// Only entry point for the item counts the HUD shows and tests.
	/// </summary>
	public void set_items_gui_values(int air_strike_value, int medic_pack_value, int shield_count_value){
	
		total_air_strikes = air_strike_value;	
		total_medic_packs = medic_pack_value;	
		total_shields = shield_count_value;
		
	}
	
	public void start_play(){
			Time.timeScale = 1;			
					Application.LoadLevel(Application.loadedLevel);
	}

/// <summary>
/// Recalculates the controller's values, then prints how many missiles were added to PlayerPrefs
/// since Start, but only when the count grew and a launcher is assigned.
/// </summary>
public void refresh_values(){
	store_controller.calculate_variable_values();
	
	int saved_missiles = PlayerPrefs.GetInt("saved_missiles",0);
	if(saved_missiles>last_saved_missile_count && rocket_launcher_obj!=null ){
		
		int add_missile =  saved_missiles - last_saved_missile_count;
		print(add_missile);
					}else if(rocket_launcher_obj!=null){
						
					}
	
	
	
}
[HideInInspector]
public bool can_fire = false;
/// <summary>
/// WaitForSeconds uses scaled time, so this 0.3 s wait does not advance while the game is paused.
/// </summary>
public IEnumerator permit_to_fire(){
	yield return new WaitForSeconds(0.3f);
	can_fire = true;
}

public void show_ads(){
	if(ads_obj!=null){
	 ads_counter++;
			
		ads_obj.SendMessage("distribute_ads");
		
		}
}


/// <summary>
/// rate_us_iterator is static and starts at 1, and it rises on each level end. The prompt shows on
/// even values, so it appears on the first end, then every other one, until rate-us is pressed.
/// </summary>
public void check_is_heyzap_avail(){
	rate_us_iterator++;
if(PlayerPrefs.GetInt("rate_us_pressed")==0 && rate_us_iterator%2==0)
{
	should_show_rate_us = true;
}else{
		
	should_show_rate_us = false;
}
	
}
}
