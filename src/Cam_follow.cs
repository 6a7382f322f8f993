/*
 * Keeps the camera at its starting offset from a target, either snapping there or easing toward
 * it, and can pin its z at maxdis once that is reached.
 */
using UnityEngine;

public class Cam_follow : MonoBehaviour {

	public Transform targ;
	private Vector3 offset;

	public bool maxdistrue = false;
	public float maxdis;

	public bool lerp = true;
	public float lerpspeed = 5f;
	// Use this for initialization
	void Start () {
		// The offset is captured once, so the scene's starting layout sets the follow distance.
		offset = transform.position - targ.position;
	}
	
	// Update is called once per frame
	void Update () {
		if (maxdistrue) {
			Vector3 camp = transform.position;
			if (camp.z < maxdis) {
				if (lerp) {
					// The camera moves only part of the way each frame: at lerpspeed 5 and about
					// 60 fps the factor is roughly 0.08.
					transform.position = Vector3.Slerp (transform.position, targ.position + offset, lerpspeed * Time.deltaTime);
				} else {
					transform.position = targ.position + offset;
				}
			}
				else{
					// Past maxdis the camera stops following entirely; x and y stay put and only z
					// is held.
					transform.position = new Vector3 (transform.position.x, transform.position.y,maxdis);
				}
			} else {

				if (lerp) {
					transform.position = Vector3.Slerp (transform.position, targ.position + offset, lerpspeed * Time.deltaTime);
				}  else {
						transform.position = targ.position + offset;
				}
			}
		}
}
