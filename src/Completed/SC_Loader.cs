using UnityEngine;

namespace Completed
{
	//This  script loads our GameManager as prefab if there isn't any present already.
	public class SC_Loader : MonoBehaviour
	{
		public GameObject gameManager;                      
		
		void Awake ()
		{
			// Creates the manager only when none exists, so reloading a scene with this loader
			// adds no second one.
			if (SC_GameManager.instance == null)
				Instantiate (gameManager);
		}

		// Use this for initialization
		void Start ()
		{
			
		}
	}
}
