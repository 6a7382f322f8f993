using UnityEngine;

public class Random_mat : MonoBehaviour {
	public Material[] materials;
	// Use this for initialization
	void Start () {
		int ran = Random.Range (0, materials.Length);
		Renderer rend = gameObject.GetComponent<Renderer> ();
		rend.material= materials [ran];
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
