/*
 * Builds the results text for both players from scores saved in PlayerPrefs, either for one round
 * or, when ending is set, as the match totals. Round scores use the stored time and the count of
 * cubes broken out of five: the breaking side gets minus the time plus ten per broken cube, the
 * other side the time plus ten per unbroken cube. The next scene loads once both p1end and p2end
 * have been called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score_show : MonoBehaviour {
	public Text p1txt;
	public Text p2txt;
	int p1time;
	int p1count;
	int p2time;
	int p2count;
	public int round;
	public bool p1;
	public bool p2;
	public bool ending;
	// Use this for initialization
	void Start () {
		if (!ending) {
			if (round == 0) {
				p1time = PlayerPrefs.GetInt ("P1time");
				p1count = PlayerPrefs.GetInt ("P1count");
				// Example: time 30 and count 4 give P1 -30+40=10 and P2 30+1x10=40.
				p1txt.text = "Round results\nTime: " + p1time.ToString () + "s" + "\n" + "Cubes broken: " + p1count.ToString () + "\n" + "Round score: -" + p1time.ToString () + "+" + p1count.ToString () + "x10=" + (-p1time + p1count * 10).ToString () + "points" + "\nTouch to contiunue";
				p2txt.text = "Round results\nTime: " + p1time.ToString () + "s" + "\n" + "Cubes not broken: " + (5 - p1count).ToString () + "\n" + "Round Score: +" + p1time.ToString () + "+" + (5 - p1count).ToString () + "x10=" + (p1time + (5 - p1count) * 10).ToString () + "points" + "\nTouch to contiunue";
			}
			if (round == 1) {
				p2time = PlayerPrefs.GetInt("P2time");
				p2count = PlayerPrefs.GetInt("P2count");
				p2txt.text = "Round results\nTime: "+p2time.ToString()+"s"+"\n"+"Cubes broken: "+p2count.ToString()+"\n"+"Round score: -"+p2time.ToString()+"+"+p2count.ToString()+"x10="+(-p2time+p2count*10).ToString()+"points"+"\nTouch to contiunue";
				p1txt.text = "Round results\nTime: "+p2time.ToString()+"s"+"\n"+"Cubes not broken: "+(5-p2count).ToString()+"\n"+"Round score: +"+p2time.ToString()+"+"+(5-p2count).ToString()+"x10="+(p2time+(5-p2count)*10).ToString()+"points"+"\nTouch to contiunue";
			}
		} else {
			p1time = PlayerPrefs.GetInt("P1time");
			p1count = PlayerPrefs.GetInt("P1count");
			p2time = PlayerPrefs.GetInt("P2time");
			p2count = PlayerPrefs.GetInt("P2count");
			// Each total adds a player's score from both rounds; keys never saved read as 0.
			int p1scr = -p1time + p1count*10 + p2time + (5-p2count)*10;
			int p2scr = p1time + (5-p1count)*10 - p2time + p2count*10;
			Debug.Log("P1:"+p1scr);
			Debug.Log("P2:"+p2scr);
			if (p1scr<p2scr){
				p1txt.text = "Defeated."+"\n"+"My Score: "+p1scr+"\n"+"Opponent Score: "+p2scr;
				p2txt.text = "Victory!"+"\n"+"My Score: "+p2scr+"\n"+"Opponent Score: "+p1scr;
			} else if(p1scr==p2scr){
				p1txt.text = "Draw..!"+"\n"+"My Score: "+p1scr+"\n"+"Opponent Score: "+p2scr;
				p2txt.text = "Draw..!"+"\n"+"My Score: "+p2scr+"\n"+"Opponent Score: "+p1scr;
			} else {
				p1txt.text = "Victory!"+"\n"+"My Score: "+p1scr+"\n"+"Opponent Score: "+p2scr;
				p2txt.text = "Defeated."+"\n"+"My Score: "+p2scr+"\n"+"Opponent Score: "+p1scr;
			}
		}
	}
	public void p1end(){
		p1 = true;
	}
	public void p2end(){
		p2 = true;
	}
	// Update is called once per frame
	void Update () {
		// Both players must confirm, in either order, before moving on.
		if (p1 && p2) {
			Application.LoadLevel (Application.loadedLevel+1);
		}
	}
}
