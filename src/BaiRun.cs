/*
 * Walks the character through its CharacterController once Run2Love is called, and sets the
 * Animator's Run integer to match. BaiStop halts the walk and snaps the character's height.
 */
using UnityEngine;

public class BaiRun : MonoBehaviour
{

    public GameObject love_point;
    public float speed = 1.5f;

    public float gravity;
    private CharacterController playerCC;
    private Animator animator;
    private Vector3 moveDirection = Vector3.zero;
    private bool running;

    void Start()
    {

        animator = GetComponent<Animator>();
        playerCC = GetComponent<CharacterController>();
    }
    /// <summary>
    /// Moves forward only while running is set. Run2Love sets it and BaiStop clears it.
    /// </summary>
    void Update()
    {
        if (running)
        {
           
            // moveDirection is reassigned every frame. With speed 1.5 this covers about 1.5 units
            // per second along the facing set in Run2Love.
            moveDirection = transform.forward * speed * Time.deltaTime; 
            // Because the vector is fresh each frame, the downward step is a constant gravity *
            // deltaTime and does not build up like a fall speed.
            moveDirection.y -= gravity * Time.deltaTime;
            playerCC.Move(moveDirection);
        }

    }
    public void Run2Love()
    {
        // The facing is set only once, so a love_point that moves later is not followed. Start
        // must have run first, or animator is unset.
        transform.LookAt(love_point.transform);
        animator.SetInteger("Run", 1);
        running = true;
    }

    public void BaiStop()
    {
        animator.SetInteger("Run", 0);
        running = false;
        Vector3 position = transform.position;
        // After stopping, the height is forced to a fixed value whatever the floor height is.
        position.y = 2.537f;
        transform.position = position;

    }
}
