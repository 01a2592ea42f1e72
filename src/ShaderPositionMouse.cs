using UnityEngine;

public class ShaderPositionMouse : MonoBehaviour {

	Material test;

	private Vector3 mouseInScreen;

	// Use this for initialization
	void Start () {
	
		// .material gives this renderer its own copy, so other objects sharing the material are
		// unaffected.
		test = transform.GetComponent<Renderer> ().material;
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);

		test.SetFloat ("_MouseX", mousePos.x);
		test.SetFloat ("_MouseY", mousePos.y);

	
	}
}
