using UnityEngine;

public class Random_rot : MonoBehaviour {
	public Vector2 zrange;
	// Use this for initialization
	void Start () {
		transform.Rotate(0, 0, Random.Range (zrange.x, zrange.y));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
