using UnityEngine;

public class Object_destruct : MonoBehaviour {
	/// <summary>
	/// Static, so a single lookup is shared by every instance; only non-scoring objects need it.
	/// </summary>
	private static Add_force adf;
	public GameObject rig;
	public bool scoreplus, explo;
	public int scoretype;
	public Player_atk atk;
	public Animation lightanim;

	void Start(){
		if (!scoreplus) {
			if (!adf) {
				adf = FindObjectOfType<Add_force> ();
			}
		}
	}

	private void OnCollisionEnter(Collision col){
		// Only layer 8 hits count; an optional prefab is spawned in this object's place.
		if (col.gameObject.layer == 8) {
			if (rig != null) {
				Instantiate (rig, transform.position, transform.rotation);
			}
			if (!scoreplus) {
				adf.atked = true;
			} else {
				atk.breaked [scoretype] = true;
				// scoretype 0 to 4 picks a light colour; any other value marks its slot but plays
				// nothing.
				switch (scoretype) {
				case 0:
					lightanim.Play ("Light_red");
					break;
				case 1:
					lightanim.Play ("Light_yellow");
					break;
				case 2:
					lightanim.Play ("Light_green");
					break;
				case 3:
					lightanim.Play ("Light_blue");
					break;
				case 4:
					lightanim.Play ("Light_purple");
					break;
				default:
					break;
				}

			}
			// The object is removed after handling, so each one triggers only once.
			Destroy (gameObject);
		}
	}
}
