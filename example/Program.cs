// The host's part: builds the five levels as their scenes did, runs the frames and turns lines of input into the players' fingers, keys and buttons.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// Copied into each Player_atk and Player_def that Round builds, so it must be set before a
	/// round's level loads.
	/// </summary>
	public static bool test;

	static void Main (string[] args) {
		// Setup fills Engine.levels, which Load indexes, so it has to run first; level 0 is the
		// first round.
		Setup (args.Contains ("--test"));
		Engine.Load (0);
		string line;
		// Input ends at the end of the stream or once Application.Quit sets quitting, which can
		// happen partway through a "frames" command.
		while (!Application.quitting && (line = Console.ReadLine ()) != null) {
			if (!Command (line)) {
				Console.WriteLine ("unknown command: " + line);
			}
		}
	}

	public static void Setup (bool testing) {
		test = testing;
		// With height 1080 and the rounds' orthographicSize of 10, one pixel spans 20/1080 ≈
		// 0.0185 world units, and pixel (960, 540) lies straight under the camera.
		Screen.width = 1920;
		Screen.height = 1080;
		// The index is the level number that Application.LoadLevel takes: 0 and 2 are rounds, 1
		// and 3 their results, and 4 the ending.
		Engine.levels = new Action[] { () => Round (0), () => Results (0), () => Round (1), () => Results (1), Ending };
	}

	// Runs one line of input; false when it is none of the commands.
	public static bool Command (string line) {
		// An empty line leaves w empty, so w[0] throws IndexOutOfRangeException, which the filter
		// below turns into false.
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w [0]) {
			case "frames":
				for (int i = int.Parse (w [1]); i > 0 && !Application.quitting; i--) {
					Engine.Frame ();
				}
				return true;
			case "touch":
				int id = int.Parse (w [1]);
				// The first touch of an id starts a finger in phase Began, and later ones move it.
				// Frame then sets every remaining phase to Stationary, so Began and Moved each
				// last one frame.
				var finger = Input.touches.Find (t => t.fingerId == id);
				var position = new Vector2 (float.Parse (w [2]), float.Parse (w [3]));
				if (finger == null) {
					Input.touches.Add (new Touch { fingerId = id, position = position, phase = TouchPhase.Began });
				} else {
					finger.position = position;
					finger.phase = TouchPhase.Moved;
				}
				return true;
			case "lift":
				// Ended is seen by one frame's updates, after which Frame drops the touch.
				foreach (var t in Input.touches.Where (t => t.fingerId == int.Parse (w [1]))) {
					t.phase = TouchPhase.Ended;
				}
				return true;
			case "key":
				// The key stays held until "keyup", which also makes GetKeyUp true until the next
				// frame ends.
				Input.keys.Add (Enum.Parse<KeyCode> (w [1]));
				return true;
			case "keyup":
				var key = Enum.Parse<KeyCode> (w [1]);
				Input.keys.Remove (key);
				Input.keysUp.Add (key);
				return true;
			case "click":
				// The position is in screen pixels, and the click reads as button 0 down for the
				// next frame only, because Frame clears it.
				Input.mousePosition = new Vector3 (float.Parse (w [1]), float.Parse (w [2]), 0);
				Input.mouseDown = true;
				return true;
			case "press":
				// For example, "press Score_show.p1end" finds the first active Score_show and
				// calls its public p1end with no arguments. The result is false when the type, an
				// active object with it, or the method is missing, or when the word has no dot.
				var parts = w [1].Split ('.');
				var type = typeof (Player_atk).Assembly.GetType (parts [0]);
				var button = type == null ? null : UnityEngine.Object.FindObjectOfType (type);
				var method = button?.GetType ().GetMethod (parts [1]);
				method?.Invoke (button, null);
				return method != null;
			case "show":
				// Prints the enabled texts of active objects, and positions to one decimal for
				// active objects that have a collider.
				foreach (var g in GameObject.all.Where (g => g.activeSelf)) {
					var text = g.GetComponent<Text> ();
					var p = g.transform.position;
					if (text != null && text.enabled) {
						Console.WriteLine (g.name + ": " + text.text);
					}
					if (g.GetComponent<Collider> () != null) {
						Console.WriteLine ($"{g.name} ({p.x:F1}, {p.y:F1}, {p.z:F1})");
					}
				}
				return true;
			}
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
		}
		// Parse failures, unknown key names and missing words end here, so Main reports the line
		// as unknown.
		return false;
	}

	/// <summary>
	/// Makes a cubic collider with edges of length size, centred on the position; callers that need
	/// other proportions reset size afterwards.
	/// </summary>
	static GameObject Box (string name, float x, float y, float z, float size) {
		var g = new GameObject (name);
		g.transform.position = new Vector3 (x, y, z);
		g.AddComponent<Collider> ().size = new Vector3 (size, size, size);
		return g;
	}

	static Text Label (string name) {
		return new GameObject (name).AddComponent<Text> ();
	}

	static Image Panel (string name) {
		return new GameObject (name).AddComponent<Image> ();
	}

	// Rounds 0 and 1: in round 0 player 1 attacks from the left half and player 2 defends from the right; round 1 swaps the halves.
	static void Round (int round) {
		// The floor is 16 wide, 1 thick and 70 long: x −8 to 8, top face at y 0, z −10 to 60.
		var floor = Box ("floor", 0, -0.5f, 25, 1);
		floor.GetComponent<Collider> ().size = new Vector3 (16, 1, 70);
		floor.tag = "Floor";
		floor.layer = 9;
		// The body is two units tall and centred at y 1, so its bottom rests on the floor's top at
		// y 0.
		var body = Box ("body", 0, 1, 0, 1);
		body.GetComponent<Collider> ().size = new Vector3 (1, 2, 1);
		body.layer = 8;
		var rig = body.AddComponent<Rigidbody> ();
		rig.mass = 5;
		var adf = body.AddComponent<Add_force> ();
		adf.rig = new Rigidbody[] { rig };
		adf.force_st = new Vector3 (0, 0, 1500);
		var endpoint = new GameObject ("endpoint").transform;
		endpoint.position = new Vector3 (0, 0, 40);
		var cam = new GameObject ("camera");
		// With orthographicSize 10 the view spans 20 units along z, and about 35.6 along x on a
		// 1920×1080 screen.
		cam.transform.position = new Vector3 (0, 20, 5);
		cam.AddComponent<Cam_follow> ().targ = body.transform;
		var mycam = cam.AddComponent<Camera> ();
		mycam.orthographicSize = 10;

		var atk = new GameObject ("attacker").AddComponent<Player_atk> ();
		var pl = new GameObject ("defender").AddComponent<Player_def> ();
		// Disabled, so Frame neither starts nor updates it until something sets enabled.
		pl.enabled = false;
		adf.atk = atk;
		atk.adf = adf;
		atk.body = body.transform;
		atk.pl = pl;
		atk.endpoint = endpoint;
		atk.distext = Label ("distance");
		atk.bar = Panel ("jump bar");
		atk.killtimetext = Label ("message");
		atk.killtimebox = Panel ("message box");
		atk.overtimetext = Label ("time");
		atk.plovertimetext = Label ("defender time");
		atk.pl1box = Panel ("player 1 start");
		atk.pl2box = Panel ("player 2 start");
		atk.pl1text = Label ("player 1 start");
		atk.pl2text = Label ("player 2 start");
		atk.floor = floor.transform;
		atk.bodytouchparts = new Object_collision[] { body.AddComponent<Object_collision> () };
		atk.breaked = new bool[5];
		atk.round = round;
		atk.test = test;
		pl.mycam = mycam;
		pl.body = body.transform;
		pl.endpoint = endpoint;
		pl.floor = floor.transform;
		pl.tex = Label ("cubes left");
		pl.box = Panel ("defender message box");
		pl.distext = Label ("defender distance");
		pl.bar = Panel ("cube bar");
		pl.counts = 3;
		pl.explocounts = 2;
		pl.round = round;
		pl.test = test;

		var debris = Box ("debris", 0, 0, 0, 0.5f);
		var cube = Box ("cube", 0, 0, 0, 1);
		cube.AddComponent<Object_destruct> ().rig = debris;
		var fx = new GameObject ("explosion");
		var explocube = Box ("explosive cube", 0, 0, 0, 1);
		explocube.AddComponent<Object_fx> ().fx = fx;
		// Inactive, so Frame runs none of their behaviours, and raycasts and collisions skip them.
		foreach (var prefab in new GameObject[] { debris, cube, fx, explocube }) {
			prefab.SetActive (false);
		}
		pl.cubes = new GameObject[] { cube };
		pl.explocubes = new GameObject[] { explocube };

		string[] colours = { "red", "yellow", "green", "blue", "purple" };
		for (int i = 0; i < 5; i++) {
			// Five cubes sit on the floor along the centre line at z 6, 12, 18, 24 and 30;
			// scoretype is the colour's index.
			var score = Box ("score cube " + colours [i], 0, 0.5f, 6 + 6 * i, 1).AddComponent<Object_destruct> ();
			score.scoreplus = true;
			score.scoretype = i;
			score.atk = atk;
			score.lightanim = new GameObject ("light " + colours [i]).AddComponent<Animation> ();
		}
		var materials = new Material[] { new Material { name = "grey" }, new Material { name = "moss" } };
		for (int i = 0; i < 6; i++) {
			// Even-numbered rocks go at x −12 and odd ones at x 12, every 10 units from z 0 to 50,
			// outside the floor's x range.
			var rock = Box ("rock", i % 2 == 0 ? -12 : 12, 1, 10 * i, 2);
			rock.AddComponent<Renderer> ();
			rock.AddComponent<Random_mat> ().materials = materials;
			rock.AddComponent<Random_rot> ().zrange = new Vector2 (10, 80);
			rock.AddComponent<Random_pos> ().yrange = new Vector2 (1, 3);
		}
	}

	// Levels 1 and 3: the results of rounds 0 and 1; each player's "touch to continue" button calls p1end or p2end.
	static Score_show Results (int round) {
		var show = new GameObject ("results").AddComponent<Score_show> ();
		show.round = round;
		show.p1txt = Label ("player 1");
		show.p2txt = Label ("player 2");
		return show;
	}

	// Level 4: the ending, with buttons p1re and p2re for another match, Endgame to quit and OpenURL to review.
	static void Ending () {
		// The ending reuses round 0's results with ending set.
		Results (0).ending = true;
		new GameObject ("end").AddComponent<End_game> ();
		new GameObject ("reviewer").AddComponent<Reviewer> ();
	}
}
