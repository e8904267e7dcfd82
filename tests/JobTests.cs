/*
 * Plays the game through Program.Do, as the console host does, and judges it by what the engine
 * stub leaves behind: the last frame's screen lines, the printed output, saved prefs and static
 * fields. Each test starts from empty prefs on a freshly loaded menu. The helpers find buttons on
 * screen by style name, tap them, and run one more frame before the next check.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs of shared/DESIGN.md, each played through the scenes that example/ builds, as a player
// taps them. The engine's state is static, so all tests stand in this one class and run one at a time.
public class JobTests : IDisposable {
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public JobTests() {
		// Engine.Print writes to the console, so redirecting it lets Out and Count search all of
		// this test's output. Dispose puts the console back.
		Console.SetOut(output);
		// DeleteAll also rewrites the prefs file, so nothing saved by one test reaches the next.
		// The static zoom flag is reset for the same reason.
		PlayerPrefs.DeleteAll();
		Gun.Zooming = false;
		Program.Start();
	}

	public void Dispose() => Console.SetOut(console);

	string Out => output.ToString();
	/// <summary>
	/// Counts over the whole test, so after the first menu load, one return home makes load scene
	/// main_menu 2 and one reload makes load scene 1 2.
	/// </summary>
	int Count(string line) => Out.Split('\n').Count(l => l.StartsWith(line));
	/// <summary>
	/// The screen holds only the last frame's draws. The trailing space keeps a name from matching
	/// a longer one that begins with it.
	/// </summary>
	bool Shows(string item) => Engine.screen.Any(l => l.StartsWith(item + " "));
	/// <summary>
	/// Matches by the Rect printed at the end of the line, which equals the field's Rect because
	/// the stub's GUI scale is 1. The last such label of the frame wins, and none at all throws.
	/// </summary>
	string Label(Rect at) => Engine.screen.Last(l => l.StartsWith("label ") && l.EndsWith("\" " + at)).Split('"')[1];
	static InGameGUI Hud => GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
	static store Store => GameObject.FindGameObjectWithTag("ingamegui").GetComponent<store>();

	// Taps a button found on the screen by its style's name (the last one drawn, or the nth), then runs a frame.
	void Tap(string style, int nth = -1) {
		var buttons = Engine.screen.Where(l => l.StartsWith("button " + style + " ")).ToList();
		// The last four words are x, y, width and height. Clicking at x+1, y+1 lands inside the
		// button, and int.Parse holds because every layout here is in whole numbers. The wait then
		// draws the screen the click led to.
		string[] w = buttons[nth < 0 ? buttons.Count - 1 : nth].Split(' ');
		Program.Do($"click {int.Parse(w[^4]) + 1} {int.Parse(w[^3]) + 1}");
		Program.Do("wait 0.02");
	}

	void PlayLevel(int nth = 0) {
		Tap("play_btn");
		// Menu play, the first mission, a level (the first unless nth says otherwise), then the
		// store's play, which loads the level.
		Tap("mission_selection_btn[0]");
		Tap("level_btn", nth);
		Tap("play_btn");
		// One more frame lets the freshly built level run Awake and Start and draw its HUD.
		Program.Do("wait 0.02");
	}

	void EndLevel(bool won) {
		Program.Do("send ingamegui game_is_ended " + won);
		// 0.28 s is 14 frames. In the win test, the result screen is up at frame 11 and a due
		// rate-us prompt at frame 14.
		Program.Do("wait 0.28");
	}

	[Fact]
	public void Play_opens_mission_selection_where_only_an_unlocked_mission_opens_with_an_ad() {
		Tap("play_btn");
		Assert.True(Shows("button mission_selection_btn[0]"));
		Assert.Equal(2, Engine.screen.Count(l => l.StartsWith("button missionb_selection_locked_btn ")));
		Tap("missionb_selection_locked_btn");
		Assert.False(Shows("button level_btn"));
		// Both taps play the click: play and the locked mission. The locked mission opens nothing
		// and shows no ad.
		Assert.Equal(2, Count("play click_sound"));
		Assert.DoesNotContain("ad shown", Out);
		Tap("mission_selection_btn[0]");
		Assert.True(Shows("button level_btn"));
		Assert.Contains("ad shown", Out);
	}

	[Fact]
	public void An_unlocked_level_opens_the_store_whose_play_loads_that_level() {
		PlayerPrefs.SetInt("levels_unlocked", 2);
		Program.Start();
		Tap("play_btn");
		Tap("mission_selection_btn[0]");
		Tap("level_locked_btn");
		Assert.False(Shows("texture store_bg"));
		Tap("level_btn", 0);
		Assert.Equal(1, GameManager.level_no);
		Assert.True(Shows("texture store_bg"));
		Tap("play_btn");
		// loadedLevel is already 1, yet the screen still holds the menu's Loading label. The level
		// was built at the end of the frame that drew it.
		Assert.True(Shows("label \"Loading...\""));
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, GameManager.level_no);
	}

	[Fact]
	public void Back_buttons_and_the_back_key_leave_settings_level_and_mission_selection() {
		Tap("settings_btn");
		Tap("back_btn");
		Assert.True(Shows("button play_btn"));
		Tap("play_btn");
		Tap("mission_selection_btn[0]");
		Tap("back_btn");
		Assert.True(Shows("button mission_selection_btn[0]"));
		Tap("back_btn");
		Assert.True(Shows("button play_btn"));
		void BackKey() {
			Program.Do("key escape");
			Program.Do("wait 0.02");
			Assert.True(Shows("button play_btn"));
			// FindGameObjectWithTag finds only active objects, so this checks that adv_obj is
			// active again after going back.
			Assert.NotNull(GameObject.FindGameObjectWithTag("adv_obj"));
		}
		Tap("settings_btn");
		BackKey();
		Tap("play_btn");
		BackKey();
		Tap("play_btn");
		Tap("mission_selection_btn[0]");
		BackKey();
	}

	[Fact]
	public void Sound_and_music_buttons_toggle_save_mute_and_come_back_on_the_next_start() {
		Tap("settings_btn");
		// With empty prefs, sound is on and the button shows its focused texture. Once muted it
		// shows active, and Sound is saved as yes.
		Assert.True(Shows("button sound_btn sound_btn.focused"));
		Tap("sound_btn");
		Assert.True(Shows("button sound_btn sound_btn.active"));
		Assert.Equal("yes", PlayerPrefs.GetString("Sound"));
		int clicks = Count("play click_sound");
		Tap("music_btn");
		Assert.Equal(clicks, Count("play click_sound"));
		// The AudioSource stub prints this when the music source's mute flips, which
		// GameManager1.Update does each frame.
		Assert.Contains("mute music on", Out);
		Assert.Equal("yes", PlayerPrefs.GetString("Music"));

		Program.Start();
		Tap("settings_btn");
		Assert.True(Shows("button sound_btn sound_btn.active"));
		Assert.True(Shows("button music_btn music_btn.active"));
		// The reload reads Music yes again in Awake, and the new music source is muted on its
		// first Update, which prints the line a second time.
		Assert.Equal(2, Count("mute music on"));
		Tap("sound_btn");
		Tap("music_btn");
		Assert.Equal(clicks + 1, Count("play click_sound"));
		Assert.Contains("mute music off", Out);
		Assert.Equal("no", PlayerPrefs.GetString("Sound"));
		Assert.Equal("no", PlayerPrefs.GetString("Music"));
	}

	[Fact]
	public void Rate_us_and_both_more_games_buttons_open_their_links() {
		Tap("rate_us_btn");
		Tap("more_games_btn");
		Tap("generic_more_games_btn");
		Assert.Contains("open https://store.example/apps/details?id=com.example.game", Out);
		Assert.Equal(2, Count("open https://store.example/apps/developer?id=sample_studio"));
	}

	[Fact]
	public void Close_quits() {
		Tap("close_btn");
		Assert.Contains("quit", Out);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void The_store_sells_for_coins_and_the_hud_then_shows_what_was_bought() {
		PlayerPrefs.SetInt("total_coins", 300);
		Tap("play_btn");
		Tap("mission_selection_btn[0]");
		Tap("level_btn");
		Tap("medic_pack_buy_btn");
		// 300 coins less 100 for a medic pack. The air strike at 250 is then refused and nothing
		// changes.
		Assert.Equal(200, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("medic_packs"));
		Tap("air_strike_buy_btn");
		Assert.Equal(200, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(0, PlayerPrefs.GetInt("air_strikes"));
		Tap("back_btn");
		Assert.False(Shows("texture store_bg"));
		Assert.True(Shows("button level_btn"));

		Tap("level_btn");
		Tap("play_btn");
		Program.Do("wait 0.02");
		PlayerPrefs.SetInt("total_coins", 250);
		// With no air strikes, the HUD button opens the store, where 250 coins buy one and leave
		// 0.
		Tap("air_strike_btn");
		Tap("air_strike_buy_btn");
		Assert.Equal(0, PlayerPrefs.GetInt("total_coins"));
		Tap("back_btn");
		Assert.Equal("1", Label(Hud.air_strike_labelR));
		Assert.Equal("1", Label(Hud.medic_pack_lebelR));
	}

	[Fact]
	public void The_hud_shows_health_kills_and_the_saved_counts() {
		PlayerPrefs.SetInt("air_strikes", 2);
		PlayerPrefs.SetInt("medic_packs", 3);
		PlayLevel();
		GameManager.soldier_killed = 4;
		Program.Do("wait 0.02");
		Assert.Equal("100", Label(Hud.health_labelR));
		Assert.Equal("4", Label(Hud.missile_labelR));
		Assert.Equal("2", Label(Hud.air_strike_labelR));
		Assert.Equal("3", Label(Hud.medic_pack_lebelR));
	}

	[Fact]
	public void An_air_strike_destroys_and_counts_the_enemies_and_with_none_opens_the_store() {
		PlayerPrefs.SetInt("air_strikes", 1);
		PlayerPrefs.SetInt("medic_packs", 1);
		PlayLevel();
		Tap("air_strike_btn");
		// Destroy waits for the end of the click frame, so the enemies are gone once Tap returns.
		// The scene's two of each tag give 2, 2 and 2.
		Assert.Empty(new[] { "soldier", "humvee", "heli" }.SelectMany(GameObject.FindGameObjectsWithTag));
		Assert.Equal((2, 2, 2), (GameManager.soldier_killed, GameManager.humvee_destroyed, GameManager.heli_destroyed));
		Assert.Contains("play air_strike_sound at pitch 1", Out);
		Assert.Equal(0, PlayerPrefs.GetInt("air_strikes"));
		Assert.Equal("0", Label(Hud.air_strike_labelR));
		Tap("medic_pack_btn");
		Tap("air_strike_btn");
		Assert.True(Shows("texture store_bg"));
		// The store read 1 and 1 in its Start and bought nothing since, so these zeros came in
		// through set_count_ingame.
		Assert.Equal("0", Label(Store.medic_pack_labelR));
		Assert.Equal("0", Label(Store.air_strike_labelR));
	}

	[Fact]
	public void A_medic_pack_heals_fully_and_with_none_opens_the_store() {
		PlayerPrefs.SetInt("medic_packs", 1);
		PlayLevel();
		Program.Do("send ingamegui health_changes 60");
		Tap("medic_pack_btn");
		Assert.Equal("100", Label(Hud.health_labelR));
		Assert.Equal(0, PlayerPrefs.GetInt("medic_packs"));
		Assert.Equal("0", Label(Hud.medic_pack_lebelR));
		Assert.False(Shows("texture store_bg"));
		Tap("medic_pack_btn");
		Assert.True(Shows("texture store_bg"));
	}

	[Fact]
	public void Pause_shows_an_ad_and_resumes_restarts_or_goes_home() {
		PlayLevel();
		Tap("pause_btn");
		// Pausing sets timeScale to 0, so in the stub game time stops. Nothing scheduled for later
		// by Invoke or a coroutine comes due until the game resumes.
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("ad shown", Out);
		Assert.Null(GameObject.FindGameObjectWithTag("gui_buttons"));
		Tap("resume_btn");
		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(GameObject.FindGameObjectWithTag("gui_buttons"));
		Assert.True(Shows("button pause_btn"));
		Tap("pause_btn");
		Tap("restart_btn");
		Assert.Equal(2, Count("load scene 1"));
		Assert.Equal(1, Time.timeScale);
		Tap("pause_btn");
		Tap("home_btn");
		Assert.Equal(2, Count("load scene main_menu"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Health_over_100_shows_as_shield_and_below_0_as_0() {
		PlayLevel();
		Program.Do("send ingamegui health_changes -50");
		Program.Do("wait 0.02");
		Assert.Equal("100", Label(Hud.health_labelR));
		// -50 pushes health to 150, drawn as 100 plus 50 shield. Then 130 takes it below 0, drawn
		// as 0 with no shield texture.
		Assert.Equal("50", Label(Hud.shield_labelR));
		Program.Do("send ingamegui health_changes 130");
		Program.Do("wait 0.02");
		Assert.Equal("0", Label(Hud.health_labelR));
		Assert.False(Shows("texture shield_texture"));
	}

	[Fact]
	public void A_win_adds_the_coins_unlocks_the_next_level_and_shows_the_win_screen() {
		PlayerPrefs.SetInt("total_coins", 10);
		InGameGUI.rate_us_iterator = 1;
		PlayLevel();
		GameManager.soldier_killed = 3;
		GameManager.humvee_destroyed = 2;
		GameManager.heli_destroyed = 1;
		Program.Do("send ingamegui game_is_ended true");
		// 10 saved plus the 26 earned for these kills, the same 26 the win screen shows below.
		Assert.Equal(36, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(2, PlayerPrefs.GetInt("levels_unlocked"));
		Assert.Contains("play mission_accomplish_sound at pitch 1", Out);
		Program.Do("wait 0.18");
		Assert.Equal(0, Hud.Mode);
		Program.Do("wait 0.02");
		Assert.Equal(2, Hud.Mode);
		Program.Do("wait 0.02");
		Assert.True(Shows("texture game_won_bg"));
		Assert.Equal("26", Label(Hud.win_label_R[3]));
		Program.Do("wait 0.06");
		// Three frames after the win screen, the rate-us prompt replaces it; escape then brings
		// the win screen back.
		Assert.True(Shows("texture rate_us_bg"));
		Assert.False(Shows("texture game_won_bg"));
		Program.Do("key escape");
		Program.Do("wait 0.02");
		Assert.True(Shows("texture game_won_bg"));
		Tap("rate_us_btn");
		Assert.Contains("open " + main_menu.rate_us_string, Out);
		Tap("next_btn");
		Assert.Equal(2, GameManager.level_no);
		// Next reuses scene 1 for level 2, so that scene is loaded a second time.
		Assert.Equal(2, Count("load scene 1"));
		Assert.True(Shows("button pause_btn"));
		EndLevel(true);
		Tap("home_btn");
		Assert.Equal(2, Count("load scene main_menu"));
	}

	[Fact]
	public void A_loss_shows_the_failure_prompt_whose_store_play_restarts_the_level() {
		PlayLevel();
		GameManager.soldier_killed = 5;
		EndLevel(false);
		Assert.True(Shows("texture game_lost_bg"));
		Assert.Equal(0, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("levels_unlocked"));
		Tap("buy_btn");
		Assert.True(Shows("texture store_bg"));
		Tap("play_btn");
		Assert.Equal(2, Count("load scene 1"));
		EndLevel(false);
		Tap("restart_btn");
		Assert.Equal(3, Count("load scene 1"));
		EndLevel(false);
		Tap("home_btn");
		Assert.Equal(2, Count("load scene main_menu"));
	}

	[Fact]
	public void The_lower_of_the_saved_and_the_remaining_missiles_is_saved_at_the_end() {
		PlayerPrefs.SetInt("saved_missiles", 5);
		PlayLevel();
		Hud.rocket_remaining = 3;
		EndLevel(false);
		// The lower of 5 saved and 3 left is 3. Then 4 left keeps 3, win or lose.
		Assert.Equal(3, PlayerPrefs.GetInt("saved_missiles"));
		Tap("restart_btn");
		Hud.rocket_remaining = 4;
		EndLevel(true);
		Assert.Equal(3, PlayerPrefs.GetInt("saved_missiles"));
	}

	[Fact]
	public void The_view_swings_to_the_start_yaw_then_drags_turn_it_within_the_limits() {
		PlayLevel();
		var look = Camera.main.GetComponent<MouseLook>();
		float Yaw() => Camera.main.transform.rotation.eulerAngles.y;
		Program.Do("wait 0.2");
		// 0.2 s is ten frames. rotationXtemp has reached 35 while the actual yaw still trails it
		// somewhere from 10 to 35.
		Assert.Equal(35, look.rotationXtemp);
		Assert.InRange(Yaw(), 10, 35);
		// Each drag command is one frame with that touch delta; forty still frames let the view
		// settle on 35.
		for (int i = 0; i < 40; i++) Program.Do("drag 0 0");
		Assert.InRange(Yaw(), 34, 36);
		float before = look.rotationXtemp;
		Program.Do("drag 10 0");
		// A 10-pixel drag turns about 4 degrees, and about 2 with zoom on.
		Assert.InRange(look.rotationXtemp - before, 3.9f, 4.1f);
		Gun.Zooming = true;
		before = look.rotationXtemp;
		Program.Do("drag 10 0");
		Assert.InRange(look.rotationXtemp - before, 1.9f, 2.1f);
		Gun.Zooming = false;
		for (int i = 0; i < 100; i++) Program.Do("drag 100 50");
		// A hundred large drags pin yaw at the 60 limit and pitch at -60.
		Assert.InRange(Yaw(), 59, 60.01f);
		Assert.InRange(Camera.main.transform.rotation.eulerAngles.x, -60.01f, -59);
		for (int i = 0; i < 100; i++) Program.Do("drag -100 0");
		Assert.InRange(Yaw(), -60.01f, -59);
		Tap("pause_btn");
		float paused = Yaw();
		Program.Do("drag 100 0");
		Assert.Equal(paused, Yaw());
	}

	[Fact]
	public void A_shell_casing_clinks_at_a_pitch_that_follows_the_time_scale_and_leaves_a_particle() {
		PlayLevel();
		Program.Do("collide shell");
		// The clip names Sounds[0] to Sounds[2] come from Program's Blank.
		Assert.Matches(@"play Sounds\[[0-2]\] at pitch 1\n", Out);
		Assert.Contains("Instantiate particle(Clone)", Out);
		// 149 frames bring time to 2.98 s after the collision with no destroy yet. The 150th frame
		// reaches 3.00, within RunDue's 0.0001 margin.
		Program.Do("wait 2.98");
		Assert.DoesNotContain("Destroy particle(Clone)", Out);
		Program.Do("wait 0.02");
		Assert.Contains("Destroy particle(Clone)", Out);
		Time.timeScale = 0.75f;
		Program.Do("wait 0.02");
		Program.Do("collide shell");
		Time.timeScale = 0.25f;
		Program.Do("wait 0.02");
		Program.Do("collide shell");
		// A time scale of 0.75 gives pitch 0.75 but 0.25 gives 0.5, so pitch is not simply the
		// time scale.
		Assert.Matches(@"at pitch 0\.75\n.*\n.*at pitch 0\.5\n", Out);
	}

	[Fact]
	public void Permit_to_fire_allows_firing_after_a_third_of_a_second() {
		PlayLevel();
		Program.Do("send ingamegui permit_to_fire");
		Program.Do("wait 0.28");
		// False after 14 frames and true after 15, so firing is allowed at 0.30 s.
		Assert.False(Hud.can_fire);
		Program.Do("wait 0.02");
		Assert.True(Hud.can_fire);
	}

	[Fact]
	public void A_level_unlocks_only_when_the_newest_one_is_won() {
		PlayerPrefs.SetInt("levels_unlocked", 2);
		PlayerPrefs.SetInt("rate_us_pressed", 1);
		Program.Start();
		PlayLevel(0);
		EndLevel(true);
		// Winning level 1 with 2 already open unlocks nothing, and losing level 2 unlocks nothing
		// either. Only winning level 2 opens level 3.
		Assert.Equal(2, PlayerPrefs.GetInt("levels_unlocked"));
		Tap("next_btn");
		EndLevel(false);
		Assert.Equal(2, PlayerPrefs.GetInt("levels_unlocked"));
		Tap("restart_btn");
		EndLevel(true);
		Assert.Equal(3, PlayerPrefs.GetInt("levels_unlocked"));
	}

	[Fact]
	public void The_rate_us_prompt_comes_every_other_win_until_rate_is_pressed() {
		InGameGUI.rate_us_iterator = 1;
		PlayLevel();
		EndLevel(true);
		// Wins 1 and 3 prompt and win 2 does not. Once rate us is pressed on win 3, wins 4 and 5
		// never prompt.
		Assert.True(Shows("texture rate_us_bg"));
		Tap("close_btn");
		Assert.False(Shows("texture rate_us_bg"));
		Tap("next_btn");
		EndLevel(true);
		Assert.False(Shows("texture rate_us_bg"));
		Tap("next_btn");
		EndLevel(true);
		Tap("rate_us_btn");
		Assert.Equal(1, PlayerPrefs.GetInt("rate_us_pressed"));
		Assert.Contains("open " + main_menu.rate_us_string, Out);
		Assert.False(Shows("texture rate_us_bg"));
		Tap("next_btn");
		EndLevel(true);
		Tap("next_btn");
		EndLevel(true);
		Assert.False(Shows("texture rate_us_bg"));
	}
}
