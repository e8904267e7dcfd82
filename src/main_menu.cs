/*
 * Runs the main menu as a set of boolean flags that choose what OnGUI draws: the main menu,
 * settings, mission selection or level selection, with a loading screen overriding them all. Play
 * leads to mission selection, where each mission covers ten levels. Picking an unlocked level sets
 * GameManager.level_no and opens the store component on the same object instead of loading
 * directly. start_play shows the loading screen and loads the scene named "1" asynchronously.
 * Sound and music mute choices are stored as "yes" or "no" in PlayerPrefs and copied into
 * GameManager1.
 */
using UnityEngine;
using System.Collections;

public class main_menu : MonoBehaviour {

	
	/// <summary>
	/// Static, and reset to 0 on every Awake.
	/// </summary>
	static public int shield_value;
	
	[Header("Main_Menu_Screen")]
	public Texture2D main_menu_bg;
	public Texture2D title;
	public Rect     title_R;
	public GUIStyle play_btn;
	public Rect 	play_btnR;
	public GUIStyle settings_btn; 
	public Rect 	settings_btnR;    
	public GUIStyle rate_us_btn; 
	public Rect 	rate_us_btnR;
	public GUIStyle share_btn; 
	public Rect 	share_btnR;
	public GUIStyle more_games_btn; 
	public Rect 	more_games_btnR;
	public GUIStyle store_btn; 
	public Rect 	store_btnR;
	public GUIStyle close_btn; 
	public Rect 	close_btnR;
	
	float rx;
	float ry;
	float native_width = 1280;
	float native_height = 800;
	
	[Header("Level_selection")]
	[Header("*************")]
	[Header("*************")]
	public Texture2D level_selection_bg;
	public Texture2D level_selection_title;
	public Rect 	level_selection_titleR;
	public  GUIStyle level_btn;
	public  GUIStyle level_locked_btn;
	public  Rect[] level_btnR;
	/// <summary>
	/// Together with is_setting, is_quit_dia and is_mission_selection, these flags pick the panel;
	/// the main menu draws only when all are false.
	/// </summary>
	bool is_level_selection = false;
	
	bool is_quit_dia = false;
	
	bool is_shield_selection;
	bool is_store_prompt;
	
	bool is_mission_selection = false;
	
	[Header("*************")]
	[Header("*************")]
	[Header("Mission_Selection")]
	public GUIStyle[] mission_selection_btn;
	public Rect[] mission_selection_btnR;
	public GUIStyle missionb_selection_locked_btn;
	public Texture2D mission_selection_bg;
	public Texture2D mission_selection_label;
	public Rect		mission_selection_labelR;
	public GUIStyle back_btn;
	public Rect 	back_btnR;
	
	[Header("*************")]
	[Header("Settings_Selection")]
	[Header("*************")]
	public Texture2D settings_bg;
	public Rect settings_bgR;
	
	private bool isSoundMute = false ;
    private bool isMusicMute = false;
	public GUIStyle sound_btn;
	public Rect soundR;
	public GUIStyle music_btn;
	public Rect music_btnR;
	public Rect settings_backR;
	public Share share_script;
	public GUIStyle generic_more_games_btn;

	string more_games_link = "https://store.example/apps/developer?id=sample_studio";
	public static string rate_us_string = "https://store.example/apps/details?id=com.example.game";
	
	/// <summary>
	/// A stored "yes" means muted. The button's normal look is swapped for its active look when
	/// muted and its focused look otherwise, so the button shows the saved state.
	/// </summary>
	void Awake(){
				Screen.sleepTimeout = SleepTimeout.NeverSleep; 
		Screen.orientation = ScreenOrientation.Landscape;	
		shield_value = 0;
		shield_selected = -1;
		get_shield_count_array();
		// Any stored value other than "yes", or no key at all, counts as unmuted.
		if(PlayerPrefs.GetString("Music")=="yes")  
		{
			isMusicMute = true;
			music_btn.normal = music_btn.active;
			 
		}else
		{
			 isMusicMute = false;
			 music_btn.normal = music_btn.focused;
		}
		
		 if(PlayerPrefs.GetString("Sound")=="yes")
		{
			isSoundMute = true;
			sound_btn.normal = sound_btn.active;
		}else{
			isSoundMute = false;
			 sound_btn.normal = sound_btn.focused;
		}
			
			
		
		
		
		}
	store store_script;
	void Start () {
	store_script = this.gameObject.GetComponent<store>();
		// Seeds the count with 1 on the first run, so mission 0 and its first level are always
		// open.
		if(!PlayerPrefs.HasKey("levels_unlocked"))
		{ 
		PlayerPrefs.SetInt("levels_unlocked",1);
		}
		levels_unlocked = PlayerPrefs.GetInt("levels_unlocked");	
		if(GameObject.FindGameObjectWithTag("ads_obj")!=null){
		ads_obj = GameObject.FindGameObjectWithTag("ads_obj");
			}
	}
	
	
	
	
	void Update(){
		
		
		  
		// Escape backs out one step: settings closes, and either selection screen returns straight
		// to the main menu, where adv_obj is shown again.
		if(Input.GetKeyUp(KeyCode.Escape)){
			
			
			if(is_setting){
				is_setting = false;
				
			}
			 else  if(is_level_selection ){
			
				is_level_selection = false;
				if(adv_obj!=null){
				 adv_obj.SetActive(true);
				}
			}else if(is_mission_selection){
					is_mission_selection = false;
					if(adv_obj!=null){
					 adv_obj.SetActive(true);
					}
			}else{
				
				
				}
			
		
		}
		
	}
	
    public GameObject adv_obj;
	public Texture2D  	black_tex;
	
	void OnGUI () {
		
		
		// Drawn before the scale matrix is set, so it uses raw screen pixels and covers every
		// other panel.
		if(is_loading){
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),black_tex);
			GUI.Label(new Rect(Screen.width/2-20,Screen.height/2-20,0,0),"Loading...",skin.customStyles[3]);
			return;
	}
		
		if(store_script.is_store_selected){return;}
		
		 rx = Screen.width / native_width;
  		 ry = Screen.height / native_height; 
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1));	
		
		// The main menu draws only when no other panel flag is set.
		if(!is_level_selection&&!is_quit_dia&&!is_mission_selection&&!is_setting){
			
			show_main_menu();
			
			}
		
		if(is_setting){
				show_settings_dialogue();
		}
		
		
		if(is_quit_dia){

			Application.Quit();	
		}
		
		
		if(is_mission_selection){
			show_mission_selection();
		}
		if(is_level_selection){
			show_level_selection();
		}
		
			// Drawn on every panel except during loading or while the store is open.
			if( GUI.Button(generic_more_game_btnR, string.Empty, generic_more_games_btn))
			{
				Application.OpenURL(more_games_link);
			}
		
	}
	
	
	public Texture2D header;
	public Rect		headerR;
	public Texture2D footer;
	public Rect 	footerR;
	public Rect 	main_menu_bgR	= 	new Rect(0,0,1280,800);
	public Rect 	generic_more_game_btnR	= new Rect(0,0,100,100);
	
	public void show_main_menu(){
	
			GUI.DrawTexture(title_R,title);			
			
			GUI.DrawTexture(headerR,header);
			GUI.DrawTexture(footerR,footer);
		
			if( GUI.Button(play_btnR, string.Empty, play_btn))
			{
				Camera.main.SendMessage("Click");
				// adv_obj is hidden while the selection screens are up; the back button and Escape
				// show it again.
				is_mission_selection = true;
				if(adv_obj!=null){
					adv_obj.SetActive(false);
				}
			}
			
			if( GUI.Button(settings_btnR, string.Empty, settings_btn))
			{
				Camera.main.SendMessage("Click");
				is_setting = true;	
					
			}
			
			
			
			if( GUI.Button(rate_us_btnR, string.Empty, rate_us_btn))
			{
				Camera.main.SendMessage("Click");
				Application.OpenURL(rate_us_string);
			}	
			

			
					
			// More Games
			
			if( GUI.Button(more_games_btnR, string.Empty, more_games_btn))
			{
				Camera.main.SendMessage("Click");
				Application.OpenURL(more_games_link);
				}     
			
			
			
	
			
			
		
		if( GUI.Button(close_btnR, string.Empty, close_btn))
			{
				
				
				Camera.main.SendMessage("Click");
				
				Application.Quit();
				
			}     
	}
	bool is_setting = false;
	
		public void show_settings_dialogue(){
		
		GUI.DrawTexture(main_menu_bgR,main_menu_bg);
		
		GUI.DrawTexture(settings_bgR,settings_bg);
		
		
		if( GUI.Button(soundR, string.Empty, sound_btn))
		{
			// Each press flips the state, saves "yes" when muting and "no" when unmuting, and
			// mirrors the change into GameManager1 so it applies without reading PlayerPrefs
			// again.
			if(!isSoundMute)
			{
				Camera.main.SendMessage("Click");
				sound_btn.normal = sound_btn.active;
				isSoundMute = true;
				PlayerPrefs.SetString("Sound","yes");
				GameManager1.isSoundMute = true;
			}else
			{
				Camera.main.SendMessage("Click");
				sound_btn.normal = sound_btn.focused;
				isSoundMute = false;
				PlayerPrefs.SetString("Sound","no");
				GameManager1.isSoundMute = false;
			}
		}
			
			
			if( GUI.Button(music_btnR, string.Empty, music_btn))
			{
				if(!isMusicMute)
				{
					
					Camera.main.SendMessage("Click");
					music_btn.normal = music_btn.active;
					isMusicMute = true;
					PlayerPrefs.SetString("Music","yes");
					GameManager1.isMusicMute = true;
				}else
				{
					Camera.main.SendMessage("Click");
					music_btn.normal = music_btn.focused;
					isMusicMute = false;
					PlayerPrefs.SetString("Music","no");
					GameManager1.isMusicMute = false;
				}
			}	
			
				
		
			if( GUI.Button(settings_backR, string.Empty, back_btn))
			{
				Camera.main.SendMessage("Click");
					is_setting = false;
			}
			
	}
	
	public void show_mission_selection(){
		GUI.DrawTexture(new Rect(0,0,1280,800),mission_selection_bg);
		GUI.DrawTexture(mission_selection_labelR,mission_selection_label);
		for(int i=0; i<mission_selection_btnR.Length;i++){
			
			// Mission i holds levels i*10+1 to i*10+10 and opens once levels_unlocked is above
			// i*10. With 11 unlocked, missions 0 and 1 are open (11 > 0 and 11 > 10) and mission 2
			// is locked (11 > 20 fails).
			if(levels_unlocked>(i*10)){
			
			if( GUI.Button(mission_selection_btnR[i], string.Empty, mission_selection_btn[i]))
			{
				Camera.main.SendMessage("Click");
				// Stored so show_level_selection can number its buttons from this mission's first
				// level.
				selected_mission = i;
				is_mission_selection = false;
				is_level_selection = true; 
				
				show_ads();
				}     
				}else{
				if( GUI.Button(mission_selection_btnR[i], string.Empty, missionb_selection_locked_btn))
			{
				Camera.main.SendMessage("Click");
				
			}     
					
					}
			
			}
			
			
			
			if( GUI.Button(back_btnR, string.Empty, back_btn))
			{
				Camera.main.SendMessage("Click");
				
					is_mission_selection = false;
					is_level_selection = false;
					if(adv_obj!=null){
					 adv_obj.SetActive(true);
					}
			}   
		}
	
	int selected_mission;	
	public void show_level_selection(){
	
		GUI.DrawTexture(new Rect(0,0,1280,800),level_selection_bg);
		GUI.DrawTexture(level_selection_titleR,level_selection_title);
		// Mission 1 starts at level 11. The loop reads level_btnR[1] through level_btnR[10], so
		// that array needs at least 11 entries.
		int level = 1 + (selected_mission * 10); 
		
		for(int i=1;i<=10;i++)
		{
			if(levels_unlocked>=level){
			
			// A level is playable when levels_unlocked is at least its number; its button is
			// labelled 1 to 10 within the mission, not with the global level number.
			if( GUI.Button(level_btnR[i], string.Empty, level_btn))
			{
				Camera.main.SendMessage("Click");
				GameManager.level_no = level;
				// Opening the store makes the next OnGUI pass return early, so this menu stops
				// drawing.
				store_script.is_store_selected = true;
			}
			
				GUI.Label(level_btnR[i],i.ToString(),skin.customStyles[2]);
			}else
			{
				
				if( GUI.Button(level_btnR[i], string.Empty, level_locked_btn))
				{
					Camera.main.SendMessage("Click");
					
				}
			}
			
			level++;
		}
		// Back from levels returns to mission selection, unlike Escape, which goes to the main
		// menu.
		if( GUI.Button(back_btnR, string.Empty, back_btn))
		{
			Camera.main.SendMessage("Click");
			is_level_selection = false;
			is_mission_selection = true;
		}
	}
	
	

	


	
	public GUISkin skin;
	
	public void show_quit_dialogue(){
		
	}
	
	IEnumerator load_level(){
		
		yield return Application.LoadLevelAsync ("1");
		}
	
	int levels_unlocked;
	

	int[] shield_count_array;
	int max_type_of_shields = 5;
	/// <summary>
	/// Makes sure keys shield_0 to shield_4 exist, writing 0 for any that are missing, then caches
	/// their values in order.
	/// </summary>
	public void get_shield_count_array(){
		
		shield_count_array = new int[max_type_of_shields];
		for(int i=0; i< max_type_of_shields; i++){
			
			if(!PlayerPrefs.HasKey("shield_"+i.ToString())){
			PlayerPrefs.SetInt("shield_"+i.ToString(),0);							
			}
			shield_count_array[i] = PlayerPrefs.GetInt("shield_"+i.ToString());
		}
	}
	
int shield_selected;
	
	/// <summary>
	/// A level_no of 0 is replaced with the highest unlocked level. The same happens whenever
	/// start_play runs outside level selection, so a picked level is kept only if level selection
	/// is still active.
	/// </summary>
	public void start_play(){
		
		if(GameManager.level_no==0){
			GameManager.level_no = levels_unlocked;			
		}
		
		if(!is_level_selection){
			GameManager.level_no = levels_unlocked;
		}
		
		
		 
		is_loading = true;
		StartCoroutine(load_level());
	}
	
	
	GameObject ads_obj;
	/// <summary>
	/// Kept separately from InGameGUI.ads_counter; each counts only its own show_ads calls.
	/// </summary>
	public static int 	ads_counter = 0;
	bool 				is_loading;
	public void show_ads(){
	if(ads_obj!=null){
	 ads_counter++;
			
		ads_obj.SendMessage("distribute_ads");
		
		}
}
}
