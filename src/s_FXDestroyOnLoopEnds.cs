using UnityEngine;

public class s_FXDestroyOnLoopEnds : MonoBehaviour {


    private ParticleSystem PS;


	// Use this for initialization
	void Start () {
		
		PS = transform.GetComponent<ParticleSystem>();


	}
	
	// Update is called once per frame
	void Update () {
	
		// IsAlive is false once emission has stopped and every particle has died, so a looping
		// system is never destroyed here.
		if(!PS.IsAlive())
        {

            Destroy(gameObject);


        }


	}
}
