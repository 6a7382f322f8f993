/*
 * Tracks whether this object is touching anything on layer 9, cleared when that contact ends.
 */
using UnityEngine;

public class Object_collision : MonoBehaviour {

	public bool touched = false;

	private void OnCollisionStay(Collision col){
		if (col.gameObject.layer == 9) {
			touched = true;
		}
	}
	private void OnCollisionExit(Collision col){
		if (col.gameObject.layer == 9) {
			touched = false;
		}
	}
}
