using UnityEngine;

public class Object_fx : MonoBehaviour {
	private static Add_force adf;

	public GameObject fx;
	public float minvelo = 20f;
	private bool touched = false;
	// Use this for initialization
	void Start () {
		if (!adf) {
			adf = FindObjectOfType<Add_force> ();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	private void OnCollisionEnter(Collision col){
		if (col.gameObject.layer == 8 && !touched) {
			Debug.Log (adf.velo);
			if (adf.velo > minvelo) {
				fx.SetActive (true);
			}
			touched = true;
		}
	}
}
