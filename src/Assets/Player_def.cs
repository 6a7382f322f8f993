/*
 * Lets a player place cubes on the floor by raycasting from a mouse click in test mode or from a
 * held touch otherwise, and keeps the HUD in step: remaining-cube text and color, a cooldown bar,
 * the distance readout and a round-end banner. Normal cubes from counts are spent first, then
 * explosive ones from explocounts, each parented under floor. In touch mode the touch must stay on
 * this player's half of the screen (right for round 0, left for round 1) until nowtime reaches
 * timer, and a placement resets nowtime to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player_def : MonoBehaviour {
	int screenw = 0;
	int screenh = 0;
	/// <summary>
	/// Index of the touch this player is holding, or -1 when none has been picked.
	/// </summary>
	int mytouch = -1;
	/// <summary>
	/// Seconds accumulated toward timer; the cooldown bar and touch placement both read it.
	/// </summary>
	float nowtime;
	public Camera mycam;
	public GameObject[] cubes;
	public GameObject[] explocubes;
	public GameObject[] Destructs;
	public Player_atk pl;
	public Transform body;
	public float timer = 2f;
	public bool victory = false;
	public bool defeated = false;
	public Text tex;
	public Image box;
	public Text distext;
	public Transform endpoint;
	public int dist;
	public Image bar;
	public int counts;
	public int explocounts;
	public Transform floor;
	public int round;
	public bool test;
	// Use this for initialization
	void Start () {
		screenw = Screen.width;
		screenh = Screen.height;
		tex.text = "x" + counts.ToString ();
		bar.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Distance is measured along z only and truncated, e.g. body at 12.7 and endpoint at 40
		// give 27, shown as "27m".
		dist = (int)Mathf.Abs (body.position.z - endpoint.position.z);
		distext.text = dist.ToString () + "m";
		if (victory) {
			tex.color = Color.black;
			tex.text = "Round End!";
			tex.enabled = true;
			box.enabled = true;
		}
		if (defeated) {
			tex.color = Color.black;
			tex.text = "Round End!";
			tex.enabled = true;
			box.enabled = true;
		}
		// Once defeated is set, no more input is read and the cooldown bar stops updating; victory
		// alone does not stop placement.
		if (!defeated) {
			if (test) {
				if (Input.GetMouseButtonDown (0)) {
					Ray myray = mycam.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
					if (Physics.Raycast(myray,out hit)) {
						if (hit.collider.gameObject.CompareTag("Floor")) {
							// Clicks right of 0.86458 of the screen width are ignored; on a
							// 1000-pixel-wide screen that is anything past 864.58.
							if (Input.mousePosition.x < 0.86458 * screenw) {
								// Normal cubes are spent first; with counts 1 and explocounts 3,
								// one placement shows "x3" in yellow, marking the switch to the
								// explosive pool.
								if (counts > 0) {
									GameObject cube = (GameObject)Instantiate (cubes [Random.Range (0, cubes.Length)], new Vector3 (hit.point.x, hit.point.y, hit.point.z), transform.rotation);
									cube.transform.SetParent (floor);
									counts--;
									if (counts > 0) {
										tex.text = "x" + counts.ToString ();
									} else {
										tex.text = "x" + explocounts.ToString ();
										tex.color = Color.yellow;
									}
								} else if (explocounts > 0) {
									GameObject explocube = (GameObject)Instantiate (explocubes [Random.Range (0, explocubes.Length)], hit.point, transform.rotation);
									explocube.transform.SetParent (floor);
									explocounts--;
									tex.text = "x" + explocounts.ToString ();
									if (explocounts > 0) {
										tex.color = Color.yellow;
									} else {
										tex.color = Color.red;
									}
								}
								// Test mode skips the cooldown check but still restarts it, even
								// when both pools are empty and nothing was placed.
								bar.enabled = false;
								nowtime = 0;
							}
						}
					}
				}
			} else {
				if (round == 0) {
					if (Input.touchCount > 0) {
						// Picks the first touch on the right half; mytouch keeps an earlier value
						// if none qualifies, which is why the index is range-checked and its side
						// rechecked below.
						for (int i = 0; i < Input.touchCount; i++) {
							if (Input.GetTouch (i).position.x > 0.5 * screenw) {
								mytouch = i;
								break;
							}
						}
						if (mytouch != -1 && mytouch < Input.touchCount) {
							if (Input.GetTouch (mytouch).position.x > 0.5 * screenw) {
								if (nowtime < timer) {
									bar.enabled = true;
									// The bar shrinks as the hold lasts, e.g. timer 2 and nowtime
									// 0.5 give a height of 0.75.
									bar.rectTransform.localScale = new Vector3 (1f, 1f - nowtime / timer, 1f);
									nowtime += Time.deltaTime;
								} else {
									Ray myray = mycam.ScreenPointToRay (Input.GetTouch (mytouch).position);
									RaycastHit hit;
									if (Physics.Raycast (myray, out hit)) {
										if (Input.GetTouch (mytouch).position.x < 0.86458 * screenw) {
											if (hit.collider.gameObject.CompareTag ("Floor")) {
												if (counts > 0) {
													GameObject cube = (GameObject)Instantiate (cubes [Random.Range (0, cubes.Length)], new Vector3 (hit.point.x, hit.point.y, hit.point.z), transform.rotation);
													cube.transform.SetParent (floor);
													counts--;
													nowtime = 0;
													if (counts > 0) {
														tex.text = "x" + counts.ToString ();
													} else {
														tex.text = "x" + explocounts.ToString ();
														tex.color = Color.yellow;
													}
												} else if (explocounts > 0) {
													GameObject explocube = (GameObject)Instantiate (explocubes [Random.Range (0, explocubes.Length)], hit.point, transform.rotation);
													explocube.transform.SetParent (floor);
													explocounts--;
													nowtime = 0;
													tex.text = "x" + explocounts.ToString ();
													if (explocounts > 0) {
														tex.color = Color.yellow;
													} else {
														tex.color = Color.red;
													}
												}
												bar.enabled = false;
											}
										}
									}
								}
							}
						}
					}
				}
				// Round 1 mirrors round 0 on the left half, and its lower cutoff at 0.13542 of the
				// width mirrors the 0.86458 upper limit.
				if (round == 1) {
					if (Input.touchCount > 0) {
						for (int i = 0; i < Input.touchCount; i++) {
							if (Input.GetTouch (i).position.x < 0.5 * screenw) {
								mytouch = i;
								break;
							}
						}
						if (mytouch != -1 && mytouch < Input.touchCount) {
							if (Input.GetTouch (mytouch).position.x < 0.5 * screenw) {
								if (nowtime < timer) {
									bar.enabled = true;
									bar.rectTransform.localScale = new Vector3 (1f, 1f - nowtime / timer, 1f);
									nowtime += Time.deltaTime;
								} else {
									Ray myray = mycam.ScreenPointToRay (Input.GetTouch (mytouch).position);
									RaycastHit hit;
									if (Physics.Raycast (myray, out hit)) {
										if (Input.GetTouch (mytouch).position.x > 0.13542 * screenw) {
											if (hit.collider.gameObject.CompareTag ("Floor")) {
												if (counts > 0) {
													GameObject cube = (GameObject)Instantiate (cubes [Random.Range (0, cubes.Length)], new Vector3 (hit.point.x, hit.point.y, hit.point.z), transform.rotation);
													cube.transform.SetParent (floor);
													counts--;
													nowtime = 0;
													if (counts > 0) {
														tex.text = "x" + counts.ToString ();
													} else {
														tex.text = "x" + explocounts.ToString ();
														tex.color = Color.yellow;
													}
												} else if (explocounts > 0) {
													GameObject explocube = (GameObject)Instantiate (explocubes [Random.Range (0, explocubes.Length)], hit.point, transform.rotation);
													explocube.transform.SetParent (floor);
													explocounts--;
													nowtime = 0;
													tex.text = "x" + explocounts.ToString ();
													if (explocounts > 0) {
														tex.color = Color.yellow;
													} else {
														tex.color = Color.red;
													}
												}
												bar.enabled = false;
											}
										}
									}
								}
							}
						}
					}
				} else {
					// This else belongs to the round 1 check, so in round 0 mytouch is cleared
					// every frame and chosen anew.
					mytouch = -1;
				}
			}

			// Runs every frame while not defeated, so after a placement sets nowtime to 0 the bar
			// reappears and shrinks until timer is reached, then hides.
			if(nowtime<timer) {
				bar.enabled=true;
				bar.rectTransform.localScale=new Vector3(1f,1f-nowtime/timer,1f);
				nowtime+=Time.deltaTime;
			}else{
				bar.enabled=false;
			}
		}
	}
}
