/*
 * Reads a saved counter and jump flag from PlayerPrefs, and returns to scene 0 once both players
 * have signalled through p1re and p2re.
 */
using UnityEngine;
using System.IO.Ports;
using UnityEngine.UI;
public class End_game : MonoBehaviour {

	public bool p1 = false, p2 = false;
	public int count;
	public GameObject showup;
	private bool jumped = false, once = false;
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.HasKey ("Counter")) {
			count = PlayerPrefs.GetInt ("Counter");
		} else {
			// On first run the key is created so later runs find it; count stays at 0.
			PlayerPrefs.SetInt ("Counter", 0);
		}
		if (PlayerPrefs.HasKey ("Jumped")) {
			jumped = true;
		}
	}
	public void Endgame(){
		Application.Quit ();
	}
	public void p1re(){
		p1 = true;
	}
	public void p2re(){
		p2 = true;
	}
	public void Doneshow(){
		Application.LoadLevel (0);
	}
	// Update is called once per frame
	void Update () {
		// This runs every frame, so the scene loads as soon as both flags become true.
		if (p1 && p2 && !once) {
			Doneshow ();
		}
	}
}
