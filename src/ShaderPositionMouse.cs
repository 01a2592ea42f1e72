using UnityEngine;

public class ShaderPositionMouse : MonoBehaviour {

	Material material;

	private Vector3 mouseInScreen;

	// Use this for initialization
	void Start () {
	
		// .material gives this renderer its own copy, so other objects sharing the material are
		// unaffected.
		material = transform.GetComponent<Renderer> ().material;
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);

		material.SetFloat ("_MouseX", mousePos.x);
		material.SetFloat ("_MouseY", mousePos.y);

	
	}
}
