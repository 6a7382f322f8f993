using UnityEngine;

public class Random_pos : MonoBehaviour {
	public Vector2 yrange;
	public bool randomenable = true;
	// Use this for initialization
	void Start () {
		transform.position = transform.position + new Vector3 (Random.Range (yrange.x, yrange.y),0, 0);
		if (randomenable) {
			int ran = Random.Range (0, 3);
			if (ran == 0) {
				gameObject.SetActive (false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
