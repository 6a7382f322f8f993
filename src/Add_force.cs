/*
 * Pushes the first rigidbody once at start, then each frame applies any queued jump force, resets
 * the attack's jumptime when flagged, and damps horizontal speed while breaked is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Add_force : MonoBehaviour {

	public Vector3 force_pos;
	public Vector3 force_st, inputforce;
	public Player_atk atk;
	public float breakspeed = 3f;
	public Rigidbody[] rig;
	public bool jumped, atked, kin, breaked;

	public float velo;
	private Add_force adf;
	// Use this for initialization
	void Start () {
		// The force is applied at a point offset from this object, so it can add spin as well as
		// push.
		rig [0].AddForceAtPosition (force_st,transform.position + force_pos );
		adf = gameObject.GetComponent<Add_force>();
	}
	// Update is called once per frame
	void Update () {
		velo = rig [0].velocity.magnitude;
		if (jumped) {
			rig [0].AddForce (inputforce);
			// Clearing the force and the flag makes each jump apply once instead of every frame.
			inputforce = new Vector3 (0, 0, 0);
			jumped = false;
			Debug.Log ("jumped true");
		}
		if (atked) {
			atk.jumptime = 0;
			atked = false;
		}
		if (breaked) {
			// With breakspeed 3, x and z speed drop to a third every frame while breaked holds; y
			// is kept, so falling is unaffected.
			rig [0].velocity = new Vector3 (rig [0].velocity.x / breakspeed, rig [0].velocity.y, rig [0].velocity.z/ breakspeed);
		}
	}
}
