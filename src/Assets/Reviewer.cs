using UnityEngine;

public class Reviewer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void OpenURL(){
		PlayerPrefs.SetInt ("Jumped", 1);
		Application.OpenURL ("market://details?id=com.example.game");
	}
}
