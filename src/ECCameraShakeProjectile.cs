using UnityEngine;

//SHAKES THE CAM WHEN (on a Particle Colission that uses a material of a specific color) PROJECTILE COLLIDES WITH ENEMEYS.

public class ECCameraShakeProjectile : MonoBehaviour
{
	public Animator CamerShakeAnimator;

	void Start ()
	{	
	}
	
	void Update ()
	{
	}

	public void ShakeCamera()
	{
		// The animator needs a trigger parameter named exactly CameraShakeTrigger.
		CamerShakeAnimator.SetTrigger("CameraShakeTrigger");
	}


}
