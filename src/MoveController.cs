/*
 * Moves a CharacterController along the horizontal and vertical axes relative to its facing,
 * applies its own gravity and jump velocity, and adds extra distance while Left Shift is held.
 */
using UnityEngine;

public class MoveController : MonoBehaviour
{
    public float movementSpeed;

    public float jumpSpeed;

    public float gravity = -9.81f;

    public float runMultiplier;

    private Vector3 velocity;//重力加速度


    private CharacterController characterController;

    private void Awake()
    {
        characterController = this.GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        if(characterController.isGrounded && velocity.y <0 )//如果角色在地面上且正在下落
        {
            // Keeps a small downward pull so the controller stays pressed to the ground and
            // isGrounded keeps reporting true.
            velocity.y = -2.0f;//防止角色当前有低速重力情况
        }
        //获取输入方向键
        var x = Input.GetAxis("Horizontal");
        var z = Input.GetAxis("Vertical");
        //设置角色移动
        Vector3 motion = transform.right * x + transform.forward * z;
        characterController.Move(motion * movementSpeed * Time.deltaTime);

        //设置重力
        velocity.y += gravity * Time.deltaTime;//9.8：g 设置的是加速度
        //速度，位移：y轴向下增加
        characterController.Move(velocity * Time.deltaTime);

        //设置跳跃
        if (Input.GetButton("Jump") && characterController.isGrounded)
        {
            // Solves v = sqrt(-2gh) with jumpSpeed as the height, so jumpSpeed 2 and gravity -9.81
            // give v ≈ 6.26.
            velocity.y = Mathf.Sqrt(jumpSpeed * -2.0f * gravity);
        }

        if (Input.GetKey(KeyCode.LeftShift))
        {
            characterController.Move(motion * Time.deltaTime * runMultiplier);
        }
    }
}
