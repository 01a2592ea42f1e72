using UnityEngine;

public class s_FXRotate : MonoBehaviour
{

    public float RotSpeed = 180f;
		
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


        // Multiplying on the right turns about the local z axis. Scaling by deltaTime keeps 180
        // degrees per second independent of frame rate.
        transform.rotation = transform.rotation * Quaternion.Euler(0.0f, 0.0f, RotSpeed * Time.deltaTime);

        if (!GetComponent<ParticleSystem>().IsAlive())
        {

            Destroy(gameObject);

        }

	}
}
