using UnityEngine;

public class ECCameraShakeCaller : MonoBehaviour {
	//This script will start the camera shake.

	//Attach script to animator so that it can trigger camera shake by adding animation events there.
	
	public float ProjectileShakeDuration = 0.08f;
	public float ProjectileShakeAmount = 0.1f;

	/// <summary>
	/// Starts a shared shake once per instance, by default 0.08 s at amplitude 0.1.
	/// </summary>
	void Start ()
	{
		ECCameraShake.shakeDuration = ProjectileShakeDuration;
		ECCameraShake.shakeAmount = ProjectileShakeAmount;
	}
	
	void Update ()
	{
	}
}
