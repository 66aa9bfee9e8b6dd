using UnityEngine;

public class ECdestroyMe : MonoBehaviour {
	//this script is used to destroy elements after certain amount of time has passed. Can be attached to VFX (Could improve performance) or projectile and other elements. Can be edited accordingly

	public float deathtimer=10f;

	private float timer;
	
	void Start () 
	{
	}

	void Update () 
	{
		// Counts seconds from the first frame; by default the object is destroyed after 10 s.
		timer+=Time.deltaTime;
		if(timer>=deathtimer)
		{
			Destroy(gameObject);
		}
	}
}
