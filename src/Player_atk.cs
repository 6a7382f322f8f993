/*
 * Runs one player's round: it waits for both players to signal ready while time is nearly frozen,
 * counts down, and then each frame reads keyboard input (test mode) or touch input on that
 * player's half of the screen to charge and launch jumps through an Add_force component. It also
 * tracks distance to an end point, tilts the floor near the goal, and saves time and break count
 * to PlayerPrefs on victory. Start loads tuning from PlayerPrefs when the stored version matches
 * the app version, and otherwise writes the current values as new defaults. Jumps are passed on
 * through Add_force's inputforce, jumped and breaked fields, and each one needs a touched flag on
 * an Object_collision body part. player1End and player2End must both be called before play can
 * begin.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player_atk : MonoBehaviour {
	/// <summary>
	/// kicked turns true when the countdown ends and play starts. victory is set when the body
	/// comes within 1 m of the end point. defeated is only read here.
	/// </summary>
	public bool defeated, victory, kicked;
	/// <summary>
	/// Set by player1End and player2End; the countdown runs only once both are true.
	/// </summary>
	private bool pl1end, pl2end;

	public float zrange = 1f;
	public float killtimer = 6f;
	public float addingforce = 200f;
	public float jumpingforce = 3000f;
	public float forwardforce = 1000f;
	public float jumptimer = 1f;
	private float textticktimer = 0.3f;
	bool texton = true;
	/// <summary>
	/// Countdown length in frames, not seconds, shown as (starttimer - starttime) / 30. With 120 it
	/// shows 3, 2, 1 and ends on the 91st ready frame, when 29 / 30 truncates to 0.
	/// </summary>
	private float starttimer = 120f;
	public float raydist = 0.5f;

	//登山力
	public float jumpmulti = 1f;
	/// <summary>
	/// While charging, jumpmulti grows by deltaTime / jumpmultitime. With 5 s it climbs from 1 to
	/// 1.4 in about 2 s. The cap is checked before adding, so the last step can pass it slightly.
	/// </summary>
	public float jumpmultimax = 1.4f;
	public float jumpmultitime = 5f;

	//終点跳躍判定
	public float leapdist = 101f;

	/// <summary>
	/// Once dist drops below leapdist, the floor tilts by floorrot degrees about x, spread over
	/// floorrottime seconds.
	/// </summary>
	public float floorrot = 15f;
	public float floorrottime = 3f;

	/// <summary>
	/// mytouch keeps its value between frames, so it may point at an old index when no touch is on
	/// this player's half.
	/// </summary>
	private int screenw, screenh, mytouch;
	public Add_force adf;
	public Transform body;
	public Transform[] bodyparts;
	private float nowtime;
	public Image killtimebox;
	public Text killtimetext;
	public float jumptime;
	private float intitimer, textticktime;
	public Player_def pl;
	public Text distext;
	public Transform endpoint;
	public Image bar;
	public int dist;
	private bool kickinti;
	public Text overtimetext, plovertimetext;
	public Image pl1box, pl2box;
	public Text pl1text, pl2text;
	private float starttime = 0f;
	public float counttime = 0f;
	public bool leaped = false;
	public Transform floor;
	private float floornowrottime = 0f;
	public Object_collision[] bodytouchparts;

	public int round;
	public bool[] breaked;
	public int breakcount;
	private bool writescore = false;
	private float victorytime;

	public bool test;
	// Use this for initialization
	void Start () {
		screenw = Screen.width;
		screenh = Screen.height;
		killtimetext.enabled = false;
		killtimebox.enabled = false;
		// Starting above jumptimer means the first jump has no cooldown and the cooldown bar stays
		// hidden.
		jumptime = jumptimer + 1f;
		bar.enabled = false;
		// Tuning comes from PlayerPrefs only in builds. A matching version loads the saved
		// overrides; a new or missing version saves the current inspector values, so each new
		// build resets tuning to its own defaults.
		if (!Application.isEditor) {
			if (PlayerPrefs.HasKey ("version")) {
				string ver = PlayerPrefs.GetString ("version");
				if (ver.Equals (Application.version)) {
					if (PlayerPrefs.HasKey ("jumpxforce")) {
						addingforce = PlayerPrefs.GetFloat ("jumpxforce");
					}
					if (PlayerPrefs.HasKey ("jumpyforce")) {
						jumpingforce = PlayerPrefs.GetFloat ("jumpyforce");
					}
					if (PlayerPrefs.HasKey ("jumpzforce")) {
						forwardforce = PlayerPrefs.GetFloat ("jumpzforce");
					}
					if (PlayerPrefs.HasKey ("raydistance")) {
						raydist = PlayerPrefs.GetFloat ("raydistance");
					}
					if (PlayerPrefs.HasKey ("def_timer")) {
						// Player_def's timer and box counts are tuned from the same saved keys.
						pl.timer = PlayerPrefs.GetFloat ("def_timer");
					}
					if (PlayerPrefs.HasKey ("def_boxcount")) {
						pl.counts = PlayerPrefs.GetInt ("def_boxcount");
					}
					if (PlayerPrefs.HasKey ("def_exploboxcount")) {
						pl.explocounts = PlayerPrefs.GetInt ("def_exploboxcount");
					}
					if (PlayerPrefs.HasKey ("floorrot")) {
						floorrot = PlayerPrefs.GetFloat ("floorrot");
					}
					if (PlayerPrefs.HasKey ("floorrottime")) {
						floorrottime = PlayerPrefs.GetFloat ("floorrottime");
					}
				} else {
					// Version mismatch: overwrite every saved tuning value with this build's
					// values.
					PlayerPrefs.SetFloat ("jumpxforce", addingforce);
					PlayerPrefs.SetFloat ("jumpyforce", jumpingforce);
					PlayerPrefs.SetFloat ("jumpzforce", forwardforce);
					PlayerPrefs.SetFloat ("raydistance", raydist);
					PlayerPrefs.SetFloat ("floorrot", floorrot);
					PlayerPrefs.SetFloat ("floorrottime", floorrottime);
					PlayerPrefs.SetFloat ("def_timer", pl.timer);
					PlayerPrefs.SetInt ("def_boxcount", pl.counts);
					PlayerPrefs.SetInt ("def_exploboxcount", pl.explocounts);
					PlayerPrefs.SetString ("version", Application.version);
				}
			} else {
				// First run: store defaults and the version so later runs take the loading branch.
				PlayerPrefs.SetFloat ("jumpxforce", addingforce);
				PlayerPrefs.SetFloat ("jumpyforce", jumpingforce);
				PlayerPrefs.SetFloat ("jumpzforce", forwardforce);
				PlayerPrefs.SetFloat ("raydistance", raydist);
				PlayerPrefs.SetFloat ("floorrot", floorrot);
				PlayerPrefs.SetFloat ("floorrottime", floorrottime);
				PlayerPrefs.SetFloat ("def_timer", pl.timer);
				PlayerPrefs.SetInt ("def_boxcount", pl.counts);
				PlayerPrefs.SetInt ("def_exploboxcount", pl.explocounts);
				PlayerPrefs.SetString ("version", Application.version);
			}
		}
	}
	/// <summary>
	/// Both player1End and player2End must be called before Update starts the countdown.
	/// </summary>
	public void player1End(){
		pl1end = true;
	}
	public void player2End(){
		pl2end = true;
	}
	// Update is called once per frame
	void Update () {
		// Whole metres along z, truncated, so a gap of 0.9 m gives 0 and triggers victory below.
		dist = (int)Mathf.Abs (body.position.z - endpoint.position.z);
		if (dist < 0) {
			dist = 0;
			distext.text = "0m";
		} else {
			distext.text = dist.ToString () + "m";
		}
		if (kicked) {
			if (!kickinti) {
				// Undo the near-zero time scale from the waiting phase, once only.
				Time.timeScale = 1f;
				kickinti = true;
			}
			// After victory, wait 2 seconds and then load the next scene by build index.
			if (victory) {
				if (victorytime < 2) {
					victorytime += Time.deltaTime;
				} else {
					Application.LoadLevel (Application.loadedLevel + 1);
				}
				// On the first victory frame, count the true entries of breaked and save time and
				// count under P1 or P2 by round. Later frames only rewrite the count if breakcount
				// has changed.
				if (!writescore) {
					if (round == 0) {
						for (int i = 0; i < breaked.Length; i++) {
							if (breaked [i]) {
								breakcount++;
							}
						}
						PlayerPrefs.DeleteKey ("P1time");
						PlayerPrefs.DeleteKey ("P1count");
						PlayerPrefs.SetInt ("P1time", (int)counttime);
						PlayerPrefs.SetInt ("P1count", breakcount);
					}
					if (round == 1) {
						for (int j = 0; j < breaked.Length; j++) {
							if (breaked [j]) {
								breakcount++;
							}
						}
						PlayerPrefs.DeleteKey ("P2time");
						PlayerPrefs.DeleteKey ("P2count");
						PlayerPrefs.SetInt ("P2time", (int)counttime);
						PlayerPrefs.SetInt ("P2count", breakcount);
					}
					writescore = true;
				} else {
					if (round == 0) {
						if (PlayerPrefs.GetInt ("P1count") != breakcount) {
							PlayerPrefs.DeleteKey ("P1count");
							PlayerPrefs.SetInt ("P1count", breakcount);
						}
					}
					if (round == 1) {
						if (PlayerPrefs.GetInt ("P2count") != breakcount) {
							PlayerPrefs.DeleteKey ("P2count");
							PlayerPrefs.SetInt ("P2count", breakcount);
						}
					}
				}
				killtimetext.color = Color.black;
				killtimetext.text = ("Round End!");
				killtimetext.enabled = true;
				killtimebox.enabled = true;
			}
			if (defeated) {
				killtimetext.enabled = true;
				killtimebox.enabled = true;
				killtimetext.color = Color.black;
				killtimetext.text = ("Round End!");
			}
			// The round is still running: advance the elapsed time shown on both time texts.
			if (!defeated && !victory) {
				counttime += Time.deltaTime;
				overtimetext.text = ((int)counttime).ToString () + "s";
				plovertimetext.text = ((int)counttime).ToString () + "s";
				// Reaching the goal also marks Player_def as defeated.
				if (dist < 1) {
					victory = true;
					pl.defeated = true;
				}
				// Each frame rotates floorrot * dt / floorrottime degrees until floorrottime has
				// elapsed. For example, 15° over 3 s gives 5° per second, about 15° in total.
				// Setting leaped stops the tilt.
				if(dist < leapdist && !leaped && floornowrottime < floorrottime){
					floornowrottime += Time.deltaTime;
					floor.Rotate (floorrot * Time.deltaTime/floorrottime,0,0);
				}
				// Keyboard mode: holding A or D charges jumpmulti, and holding S brakes once the
				// cooldown is over. Releasing A jumps toward -x and releasing D jumps toward +x.
				if (test) {
					if (adf.enabled) {
						if (Input.GetKey (KeyCode.A)) {
							if (jumpmulti < jumpmultimax) {
								jumpmulti += Time.deltaTime / jumpmultitime;
							}
						}
						if (Input.GetKey (KeyCode.D)) {
							if (jumpmulti < jumpmultimax) {
								jumpmulti += Time.deltaTime / jumpmultitime;
							}
						}
						if (Input.GetKey (KeyCode.S)) {
							if (jumptime < jumptimer) {
							} else {
								adf.breaked = true;
							}
						} else {
							adf.breaked = false;
							if (Input.GetKeyUp (KeyCode.A)) {
								if (jumptime < jumptimer) {
								} else {
									var tchpart = false;
									// A jump needs at least one body part touching. These flags
									// are cleared every frame during cooldown, so the contact must
									// be registered after the cooldown ends.
									for (int i = 0; i < bodytouchparts.Length; i++) {
										if (bodytouchparts [i].touched) {
											tchpart = true;
										}
									}
									if (tchpart) {
										// Scale the force by the charge, hand it to Add_force, and
										// reset the charge to 1.
										adf.inputforce = new Vector3 (-addingforce, jumpingforce, forwardforce)*jumpmulti;
										adf.jumped = true;
										jumpmulti = 1f;
									}

								}
							}
							if (Input.GetKeyUp (KeyCode.D)) {
								if (jumptime < jumptimer) {
								} else {
									var tchpart = false;
									for (int i = 0; i < bodytouchparts.Length; i++) {
										if (bodytouchparts [i].touched) {
											tchpart = true;
										}
									}
									if (tchpart) {
										adf.inputforce = new Vector3 (addingforce, jumpingforce, forwardforce)*jumpmulti;
										adf.jumped = true;
										jumpmulti = 1f;
									}

								}
							}

						}
					}
				} else {
					// Keep the previous brake state so a hold in the middle band during cooldown
					// leaves it unchanged; otherwise braking is released each frame.
					var brake = adf.breaked;
					adf.breaked = false;
					if (Input.touchCount > 0) {
						// Pick the first touch on this player's half: the left half for round 0,
						// the right half for round 1.
						for (int i = 0; i < Input.touchCount; i++) {
							if (round == 0) {
								if (Input.GetTouch (i).position.x < 0.5 * screenw) {
									mytouch = i;
									break;
								}
							}
							if (round == 1) {
								if (Input.GetTouch (i).position.x > 0.5 * screenw) {
									mytouch = i;
									break;
								}
							}
						}
						// mytouch may be left over from an earlier frame, so bounds and half are
						// checked again.
						if (mytouch < Input.touchCount) {
							if (round == 0) {
								if (Input.GetTouch (mytouch).position.x < 0.5 * screenw) {
									// A touch in the middle band (35% to 65% of height) brakes.
									// Elsewhere it charges, and on release it jumps. For example,
									// with screenh 1000, y from 350 to 650 brakes, while a release
									// at y 800 jumps toward -x.
									if (Input.GetTouch (mytouch).position.y > 0.35 * screenh &&
									    Input.GetTouch (mytouch).position.y < 0.65 * screenh) {
										if (jumptime < jumptimer) {
											adf.breaked = brake;
										} else {
											adf.breaked = true;
										}
									} else {
										Debug.Log ("a");
										if (jumpmulti < jumpmultimax) {
											jumpmulti += Time.deltaTime / jumpmultitime;
										}
										if (Input.GetTouch (mytouch).phase == TouchPhase.Ended) {
											Debug.Log ("b");
											if (jumptime < jumptimer) {
											} else {
												Debug.Log ("c");
												bool tchpart = false;
												for (int i = 0; i < bodytouchparts.Length; i++) {
													if (bodytouchparts [i].touched) {
														tchpart = true;
													}
												}
												if (tchpart) {
													Debug.Log ("d");
													if (Input.GetTouch (mytouch).position.y > 0.5 * screenh) {
														Debug.Log ("e");
														adf.inputforce = new Vector3 (-addingforce, jumpingforce, forwardforce)*jumpmulti;
														adf.breaked = false;
														adf.jumped = true;
													} else {
														Debug.Log ("f");
														adf.breaked = false;
														adf.jumped = true;
														adf.inputforce = new Vector3 (addingforce, jumpingforce, forwardforce)*jumpmulti;
													}
													jumpmulti = 1f;
												}
											}
										}
									}
								}
							}
							if (round == 1) {
								if (Input.GetTouch (mytouch).position.x > 0.5 * screenw) {
									if (Input.GetTouch (mytouch).position.y > 0.35 * screenh &&
									    Input.GetTouch (mytouch).position.y < 0.65 * screenh) {
										if (jumptime < jumptimer) {
											adf.breaked = brake;
										} else {
											adf.breaked = true;
										}
									} else {
										if (jumpmulti < jumpmultimax) {
											jumpmulti += Time.deltaTime / jumpmultitime;
										}
										if (Input.GetTouch (mytouch).phase == TouchPhase.Ended) {
											if (jumptime < jumptimer) {
											} else {
												bool tchpart = false;
												for (int i = 0; i < bodytouchparts.Length; i++) {
													if (bodytouchparts [i].touched) {
														tchpart = true;
													}
												}
												if (tchpart) {
													// Mirrored from round 0: here the upper half jumps
													// toward +x and the lower half toward -x.
													if (Input.GetTouch (mytouch).position.y > 0.5 * screenh) {
														adf.inputforce = new Vector3 (addingforce, jumpingforce, forwardforce)*jumpmulti;
														adf.breaked = false;
														adf.jumped = true;
													} else {
														adf.breaked = false;
														adf.jumped = true;
														adf.inputforce = new Vector3 (-addingforce, jumpingforce, forwardforce)*jumpmulti;
													}
													jumpmulti = 1f;
												}
											}
										}
									}
								}
							}

						}
					}
				}
			}
		} else {
			// Before play starts, time is nearly frozen. The countdown therefore advances
			// starttime by one per frame instead of using deltaTime.
			Time.timeScale = 0.000001f;
			if (pl1end) {
				if (pl2end) {
					starttime += 1;
					pl1text.text = ((int)((starttimer - starttime) / 30)).ToString ();
					pl2text.text = ((int)((starttimer - starttime) / 30)).ToString ();
					if ((int)((starttimer - starttime) / 30) < 1) {
						pl1box.enabled = false;
						pl2box.enabled = false;
						pl1text.enabled = false;
						pl2text.enabled = false;
						kicked = true;
						// Player_def is enabled only when the countdown finishes.
						pl.enabled = true;
					}
				}
			}
		}
		// Cooldown: jumptime rises toward jumptimer while the bar shrinks vertically. With
		// jumptimer 1, at 0.25 s the bar scale is 0.75. Contact flags are cleared throughout.
		if (jumptime < jumptimer) {
			jumptime += Time.deltaTime;
			bar.enabled = true;
			bar.rectTransform.localScale = new Vector3 (1f, 1f - jumptime / jumptimer, 1f);
			for (int i = 0; i < bodytouchparts.Length; i++) {
				bodytouchparts [i].touched = false;
			}
		} else {
			bar.enabled = false;
		}
	}
}
