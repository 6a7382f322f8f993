/*
 * Drives the example game through its levels with xUnit facts by feeding scripted commands to
 * Program.Command and asserting on components, saved prefs and the loaded level index. Level
 * resets the static engine state (prefs, input, time scale, quit flag), then sets up and loads a
 * level. Kick adds both players' start presses and 100 frames on top of that. Because all state is
 * static and shared, the facts rely on running one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each fact starts from Level or Kick, except RoundResults, which clears GameObject.all and builds
/// its objects by hand.
/// </summary>
public class Tests {
	// Loads a level of the example afresh, before its first frame.
	static Player_atk Level (int level, bool test = false) {
		// Reset before Setup and Load so that no earlier test's prefs, held input, pause or quit
		// flag carries into this one.
		PlayerPrefs.DeleteAll ();
		Input.touches.Clear ();
		Input.keys.Clear ();
		Time.timeScale = 1;
		Application.quitting = false;
		// Facts that pass true go on to use key and click commands in place of touches.
		Program.Setup (test);
		Engine.Load (level);
		// Callers loading levels 3 and 4 ignore this result.
		return Object.FindObjectOfType<Player_atk> ();
	}

	/// <summary>
	/// Each command must report success, and the failing line becomes the assert message, so a bad
	/// command fails right there and not at a later assertion.
	/// </summary>
	static void Run (params string[] lines) {
		foreach (var line in lines) {
			Assert.True (Program.Command (line), line);
		}
	}

	// Both players press start, the countdown runs and the round has run a few frames.
	static Player_atk Kick (int level, bool test = false) {
		var atk = Level (level, test);
		Run ("press Player_atk.player1End", "press Player_atk.player2End", "frames 100");
		return atk;
	}

	static GameObject Active (string name) {
		// Passes over inactive objects that share the name; Find gives null when none matches.
		return GameObject.all.Find (g => g.name == name && g.activeSelf);
	}

	[Fact]
	public void RoundResults () {
		// No level is loaded here, so the global object list is emptied before the results screen
		// is built by hand.
		GameObject.all.Clear ();
		PlayerPrefs.SetInt ("P1time", 40);
		PlayerPrefs.SetInt ("P1count", 3);
		var show = new GameObject ("results").AddComponent<Score_show> ();
		show.p1txt = new GameObject ("p1txt").AddComponent<Text> ();
		show.p2txt = new GameObject ("p2txt").AddComponent<Text> ();
		Engine.Frame ();
		// 40 seconds and 3 cubes give -40 + 3x10 = -10; player 2's line adds the same 40 and
		// scores 2x10, giving 60.
		Assert.Contains ("Round score: -40+3x10=-10points", show.p1txt.text);
		Assert.Contains ("Round Score: +40+2x10=60points", show.p2txt.text);
	}

	[Fact]
	public void KickOff () {
		var atk = Level (0);
		// One player's press alone starts nothing: no kick and no countdown text.
		Run ("press Player_atk.player1End", "frames 60");
		Assert.False (atk.kicked);
		Assert.Null (atk.pl1text.text);
		Run ("press Player_atk.player2End", "frames 1");
		Assert.Equal ("3", atk.pl1text.text);
		Assert.Equal ("3", atk.pl2text.text);
		// 161 frames after the second press, the kick has happened, the defender's component is
		// on, overtime reads 1s and the defender holds x3, the default box count that Tuning
		// checks.
		Run ("frames 160");
		Assert.True (atk.kicked && atk.pl.enabled);
		Assert.Equal ("1s", atk.overtimetext.text);
		Assert.Equal ("x3", atk.pl.tex.text);
	}

	[Fact]
	public void AttackerTouch () {
		// Round 0 plays level 0 and round 1 plays level 2, moving the attacker's touch from x 300
		// to 1600 and the defender's finger to the mirrored 1900 - x.
		foreach (int round in new[] { 0, 1 }) {
			var atk = Kick (round * 2);
			var rig = atk.adf.rig [0];
			int x = round == 0 ? 300 : 1600;
			// The defender's finger is down first.
			Run ($"touch 0 {1900 - x} 800", $"touch 1 {x} 540", "frames 5", "lift 1", "frames 1");
			// While the touch is held, breaked is set and forward speed is near zero; one frame
			// after lifting, breaked clears.
			Assert.True (atk.adf.breaked && rig.velocity.z < 0.1f);
			Run ("frames 1");
			Assert.False (atk.adf.breaked);
			// A tap low on the screen (y 900) jumps up and forward, and the sideways sign depends
			// on the level.
			Run ($"touch 1 {x} 900", "frames 1", "lift 1", "frames 2");
			Assert.True (rig.velocity.y > 5 && rig.velocity.z > 3);
			Assert.Equal (round == 0, rig.velocity.x < 0);
			var v = rig.velocity;
			// A tap right after a jump leaves x speed unchanged, while after 150 frames a tap
			// jumps again, steering the other way.
			Run ($"touch 1 {x} 100", "frames 1", "lift 1", "frames 2");
			Assert.Equal (v.x, rig.velocity.x);
			Run ("frames 150", $"touch 1 {x} 100", "frames 1", "lift 1", "frames 2");
			Assert.True (rig.velocity.y > 5);
			Assert.Equal (round == 0, rig.velocity.x > v.x);
		}
	}

	[Fact]
	public void AttackerKeyboard () {
		// With keys, S brakes, releasing A jumps left, and releasing D after the cooldown jumps
		// with a larger x speed.
		var rig = Kick (0, true).adf.rig [0];
		Run ("key S", "frames 5");
		Assert.True (rig.velocity.z < 0.1f);
		Run ("keyup S", "frames 2");
		Assert.True (rig.velocity.y < 1);
		Run ("keyup A", "frames 2");
		Assert.True (rig.velocity.y > 5 && rig.velocity.x < 0);
		float vx = rig.velocity.x;
		Run ("frames 150", "keyup D", "frames 2");
		Assert.True (rig.velocity.y > 5 && rig.velocity.x > vx);
	}

	[Fact]
	public void Victory () {
		foreach (int round in new[] { 0, 1 }) {
			var atk = Kick (round * 2);
			// Gives the attacker up to 1000 frames to win; the win stores 7 seconds and 5 cubes
			// under the round's P1 or P2 keys.
			for (int i = 0; i < 1000 && !atk.victory; i++) {
				Engine.Frame ();
			}
			Run ("frames 1");
			Assert.Equal ("Round End!", atk.killtimetext.text);
			Assert.Equal ("Round End!", atk.pl.tex.text);
			Assert.Equal (7, PlayerPrefs.GetInt (round == 0 ? "P1time" : "P2time"));
			Assert.Equal (5, PlayerPrefs.GetInt (round == 0 ? "P1count" : "P2count"));
			// The next level loads between 115 and 125 frames after the win.
			Run ("frames 115");
			Assert.Equal (round * 2, Application.loadedLevel);
			Run ("frames 10");
			Assert.Equal (round * 2 + 1, Application.loadedLevel);
		}
	}

	[Fact]
	public void Defender () {
		var pl = Kick (0).pl;
		Run ("touch 0 1600 800", "frames 70");
		var cam = Object.FindObjectOfType<Cam_follow> ();
		cam.enabled = false;
		cam.transform.position.x = -8;
		// The floor now lies under the side strip too.
		Run ("touch 0 1700 800", "frames 10");
		Assert.Equal (3, pl.counts);
		// One cube, and none on top of it.
		Run ("touch 0 1200 800", "frames 70");
		// Only the touch at 1200 spends a cube: the count drops from 3 to 2, the text reads x2,
		// and the cube rests at height 0 with the floor as parent.
		Assert.Equal (2, pl.counts);
		Assert.Equal ("x2", pl.tex.text);
		Assert.Equal (0, Active ("cube").transform.position.y);
		Assert.Same (pl.floor, Active ("cube").transform.parent);
		cam.transform.position.x = 0;
		cam.enabled = true;
		// With the camera back, 100 frames bring the count to 0 with yellow text; 160 more leave
		// no explosive cubes, red x0 text and an active explosive cube.
		Run ("frames 100");
		Assert.Equal (0, pl.counts);
		Assert.Equal (Color.yellow, pl.tex.color);
		Run ("frames 160");
		Assert.Equal (0, pl.explocounts);
		Assert.Equal ("x0", pl.tex.text);
		Assert.Equal (Color.red, pl.tex.color);
		Assert.NotNull (Active ("explosive cube"));

		// On level 2 a touch at 700 places a cube, and in keyboard mode a click at 1200 does.
		pl = Kick (2).pl;
		Run ("touch 0 700 800", "frames 70");
		Assert.Equal (2, pl.counts);
		pl = Kick (0, true).pl;
		Run ("click 1200 800", "frames 1");
		Assert.Equal (2, pl.counts);
	}

	[Fact]
	public void CubesHit () {
		var atk = Kick (0);
		// A cube 2 ahead and 1 below the attacker is hit within 20 frames: it is removed, debris
		// appears and the jump timer restarts with the bar shown; after 50 more frames the first
		// of five breaked flags is set and the red light plays.
		var cube = Object.Instantiate (atk.pl.cubes [0], atk.body.position + new Vector3 (0, -1, 2), new Quaternion ());
		Run ("frames 20");
		Assert.DoesNotContain (cube, GameObject.all);
		Assert.NotNull (Active ("debris"));
		Assert.True (atk.jumptime < atk.jumptimer && atk.bar.enabled);
		Run ("frames 50");
		Assert.Equal (new[] { true, false, false, false, false }, atk.breaked);
		Assert.Equal ("Light_red", Active ("light red").GetComponent<Animation> ().playing);
	}

	[Fact]
	public void ExplosiveCube () {
		var atk = Kick (0);
		// A slow hit leaves the effect off, while a hit at z speed 25 turns it on.
		var fx = atk.pl.explocubes [0].GetComponent<Object_fx> ().fx;
		Object.Instantiate (atk.pl.explocubes [0], atk.body.position + new Vector3 (0, -1, 2), new Quaternion ());
		Run ("frames 20");
		Assert.False (fx.activeSelf);
		atk.adf.rig [0].velocity = new Vector3 (0, 0, 25);
		Object.Instantiate (atk.pl.explocubes [0], atk.body.position + new Vector3 (0, -1, 8), new Quaternion ());
		Run ("frames 20");
		Assert.True (fx.activeSelf);
	}

	[Fact]
	public void CameraFollows () {
		var atk = Kick (0);
		var cam = Object.FindObjectOfType<Cam_follow> ();
		Run ("frames 200");
		var d = cam.transform.position - atk.body.position;
		// The camera trails about 19 above the attacker and 3.5 to 5 ahead in z; with maxdistrue
		// set it stops at z 20 while the attacker goes past.
		Assert.InRange (d.y, 18.9f, 19.1f);
		Assert.InRange (d.z, 3.5f, 5f);
		cam.maxdistrue = true;
		cam.maxdis = 20;
		Run ("frames 200");
		Assert.True (atk.body.position.z > 20);
		Assert.Equal (20, cam.transform.position.z);
	}

	[Fact]
	public void ResultsAndEnding () {
		// P2 prefs set after loading still show after one frame, so Score_show reads them during
		// that frame.
		Level (3);
		PlayerPrefs.SetInt ("P2time", 40);
		PlayerPrefs.SetInt ("P2count", 3);
		Run ("frames 1");
		var show = Object.FindObjectOfType<Score_show> ();
		Assert.Contains ("Round score: -40+3x10=-10points", show.p2txt.text);
		Assert.Contains ("Round score: +40+2x10=60points", show.p1txt.text);
		// Level 3 moves on to 4 only after both players press end.
		Run ("press Score_show.p1end", "frames 1");
		Assert.Equal (3, Application.loadedLevel);
		Run ("press Score_show.p2end", "frames 1");
		Assert.Equal (4, Application.loadedLevel);
		// Level 4 compares cube counts: 5 against 0 gives victory and defeat, and equal counts
		// give a draw.
		foreach (var (p1count, p2count, p1, p2) in new[] { (5, 0, "Victory!", "Defeated."), (0, 5, "Defeated.", "Victory!"), (0, 0, "Draw..!", "Draw..!") }) {
			Level (4);
			PlayerPrefs.SetInt ("P1count", p1count);
			PlayerPrefs.SetInt ("P2count", p2count);
			Run ("frames 1");
			show = Object.FindObjectOfType<Score_show> ();
			Assert.StartsWith (p1, show.p1txt.text);
			Assert.StartsWith (p2, show.p2txt.text);
		}
	}

	[Fact]
	public void EndScreen () {
		Level (4);
		Run ("frames 1");
		Assert.True (PlayerPrefs.HasKey ("Counter"));
		// p1re alone stays on level 4, and p2re then returns to level 0.
		Run ("press End_game.p1re", "frames 1");
		Assert.Equal (4, Application.loadedLevel);
		Run ("press End_game.p2re", "frames 1");
		Assert.Equal (0, Application.loadedLevel);
		Level (4);
		var output = new StringWriter ();
		// Console output is captured to check what Reviewer.OpenURL prints; Endgame then sets
		// Jumped to 1 and the quit flag.
		Console.SetOut (output);
		Run ("frames 1", "press Reviewer.OpenURL", "press End_game.Endgame");
		Assert.Equal (1, PlayerPrefs.GetInt ("Jumped"));
		Assert.Contains ("market://details?id=com.example.game", output.ToString ());
		Assert.True (Application.quitting);
	}

	[Fact]
	public void Scenery () {
		// Over five loads of level 0, each rock lies 1 to 3 units past x ±12, is tilted 10 to 80
		// degrees and uses one of its own materials, and between 1 and 29 rocks are hidden in
		// total.
		int hidden = 0;
		for (int n = 0; n < 5; n++) {
			Level (0);
			Run ("frames 1");
			foreach (var rock in GameObject.all.FindAll (g => g.name == "rock")) {
				float x = rock.transform.position.x;
				Assert.InRange (x - (x < 0 ? -12 : 12), 1, 3);
				Assert.InRange (rock.transform.rotation.eulerAngles.z, 10, 80);
				Assert.Contains (rock.GetComponent<Renderer> ().material, rock.GetComponent<Random_mat> ().materials);
				hidden += rock.activeSelf ? 0 : 1;
			}
		}
		Assert.InRange (hidden, 1, 29);
	}

	[Fact]
	public void Tuning () {
		// The first load stores the app version and the defaults 3000 and 3; changed values take
		// effect on the next load, and a stored version that differs resets them.
		Level (0);
		Run ("frames 1");
		Assert.Equal (Application.version, PlayerPrefs.GetString ("version"));
		Assert.Equal (3000, PlayerPrefs.GetFloat ("jumpyforce"));
		Assert.Equal (3, PlayerPrefs.GetInt ("def_boxcount"));
		PlayerPrefs.SetFloat ("jumpyforce", 500);
		PlayerPrefs.SetInt ("def_boxcount", 9);
		Engine.Load (0);
		Run ("frames 1");
		var atk = Object.FindObjectOfType<Player_atk> ();
		Assert.Equal (500, atk.jumpingforce);
		Assert.Equal (9, atk.pl.counts);
		PlayerPrefs.SetString ("version", "0.9");
		Engine.Load (0);
		Run ("frames 1");
		Assert.Equal (3000, PlayerPrefs.GetFloat ("jumpyforce"));
		Assert.Equal (Application.version, PlayerPrefs.GetString ("version"));
	}
}
