using UnityEngine;

public class SC_BigDoubleGearInv : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Left-click check with no action yet.
		if (Input.GetMouseButtonDown (0)) {
			
		}
	}
}
