/*
 * Moves the player's CharacterController each frame from the joystick, relative to the camera's
 * yaw. It adds vertical pushes from a two-stage jump and from a timed wind lift. FlyToVector3
 * replaces all of that with straight travel toward a point until FlyToVector3Stop is called. It
 * also shows and hides the NPC dialogue button for DialogueRange and swaps the two jump buttons as
 * the player leaves the ground and lands.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class SPlayer : MonoBehaviour
{
    public float speed = 3.0f;
    public float jumpSpeed = 4f;
    public float gravity = 0.7f;
    public CameraControllerSpi cameraController;
    public UltimateJoystick FoxMoveJoystick;

    public float jumpingTime01 = 0.8f;
    public float jumpingTime02 = 0.92f;
    /// <summary>
    /// Remaining jump time. While it is positive, Update adds an upward push that shrinks with it.
    /// </summary>
    private float Jumping;
    public Button JumpBtn01;
    public Button JumpBtn02;
    public GameObject JumpBtn01OBJ;
    public GameObject JumpBtn02OBJ;

    private Vector3 moveDirection = Vector3.zero;
    private Vector3 flyDirection = Vector3.zero;

    private CharacterController playerCC;
    private Transform cameraTransform;

    public Text Panel_NPC_Name;
    public Text Panel_NPC_Text;
    public GameObject Button_NPC;

    /// <summary>
    /// False while airborne after a jump. LateUpdate sets it back to true and restores the first
    /// jump button once the controller is grounded.
    /// </summary>
    private bool showJumpBtn;

    private float winding;
    private float windSpeed;

    private float flying;
    private float flySpeed;
    void Start()
    {
        JumpBtn01OBJ.SetActive(true);
        JumpBtn02OBJ.SetActive(false);
        this.showJumpBtn = true;
        playerCC = GetComponent<CharacterController>();
        cameraTransform = Camera.main.transform;
        this.winding = 0.0f;
        this.flying = 0.0f;
        this.JumpBtn01.onClick.AddListener(delegate ()
        {
            this.Jumping = jumpingTime01;
            // The button swap waits one frame. If showJumpBtn went false while the controller
            // still reported grounded, LateUpdate would restore the first button at once.
            StartCoroutine(this.jump01());
        });
        this.JumpBtn02.onClick.AddListener(delegate ()
        {
            // The second jump restarts the timer at the longer jumpingTime02 and hides both
            // buttons until landing.
            this.Jumping = jumpingTime02;
            this.showJumpBtn = false;
            JumpBtn01OBJ.SetActive(false);
            JumpBtn02OBJ.SetActive(false);
        });
    }

    IEnumerator jump01()
    {
        yield return null;
        this.showJumpBtn = false;
        JumpBtn01OBJ.SetActive(false);
        JumpBtn02OBJ.SetActive(true);
    }

    //移动
    void Update()
    {
        //设置摇杆角度
        if (FoxMoveJoystick.GetJoystickState())
        {
            float foxX = FoxMoveJoystick.GetHorizontalAxis();
            float foxY = FoxMoveJoystick.GetVerticalAxis();
            float foxDist = FoxMoveJoystick.GetDistance();
            //摇杆值初步处理
            float foxAngle = Mathf.Atan2(foxX, foxY) * Mathf.Rad2Deg;
            // Atan2(x, y) measures clockwise from the stick's up direction, and negative angles
            // are moved into 0-360. For example, (1, 0) gives 90, and (-1, 0) gives -90, stored as
            // 270.
            foxAngle = foxAngle < 0 ? (360 + foxAngle) : foxAngle;
            //摇杆赋值
            playerCC.transform.eulerAngles = new Vector3(0f, cameraTransform.eulerAngles.y + foxAngle, 0f);
            // moveDirection is rebuilt every frame here or in the else branch, so vertical terms
            // never accumulate. Gravity is therefore a fixed drop per frame, not an acceleration.
            moveDirection = transform.forward * foxDist * speed * Time.deltaTime;
        }
        else
        {
            moveDirection = Vector3.zero;
        }
        if(this.Jumping > 0)
        {
            this.Jumping -= Time.deltaTime;
            // The upward push fades linearly to zero. For example, with Jumping 0.8, jumpSpeed 4
            // and a 0.02 s frame, Jumping becomes 0.78 and y rises 4 x 0.78 x 0.02 = 0.0624,
            // against a gravity drop of 0.7 x 0.02 = 0.014.
            moveDirection.y += jumpSpeed * this.Jumping * Time.deltaTime;
        } 
        if(this.winding > 0)
        {
            this.winding -= Time.deltaTime;
            // Wind lift set by WindFlySmall fades the same way as the jump.
            moveDirection.y += Time.deltaTime * this.windSpeed * this.winding;
        }

        // Flight ignores joystick, jump, wind and gravity. flying is only tested for being
        // positive and is never counted down here, so flight continues until FlyToVector3Stop.
        if (this.flying > 0)
        {
            //该飞行需要设置2个变量，一个是时间长短，一个是目的地坐标，才能实现完整的飞行条件使用
            Vector3 vectorSp = this.flyDirection - transform.position;
            if (vectorSp.sqrMagnitude > 0.01f)
            {
                // Beyond 0.1 units (squared 0.01) the speed is fixed at flySpeed. Closer than
                // that, the raw offset is used, so the last stretch slows as it closes.
                vectorSp = vectorSp.normalized * this.flySpeed;
            }
            moveDirection = vectorSp * Time.deltaTime;
        }
        else
        {
            moveDirection.y -= gravity * Time.deltaTime;
        }
        playerCC.Move(moveDirection);
        // The camera follows after the move, every frame.
        cameraController.CameraSet();
    }

    void LateUpdate()
    {
        if (playerCC.isGrounded && this.showJumpBtn == false)
        {
            this.showJumpBtn = true;
            JumpBtn01.gameObject.SetActive(true);
            JumpBtn02.gameObject.SetActive(false);
        }
    }

    public void ShowDialogueBTN(string NPC_Name, string NPC_Text)
    {
        this.Panel_NPC_Name.text = NPC_Name;
        this.Panel_NPC_Text.text = NPC_Text;
        this.Button_NPC.SetActive(true);
    }
    public void HideDialogueBTN()
    {
        this.Button_NPC.SetActive(false);
    }

    public void WindFlySmall(float windTime, float windSpeed)
    {
        this.windSpeed = windSpeed;
        this.winding = windTime;
    }

    public void setSpiritProp(string spiritIndex)
    {

    }

    public void FlyToVector3(float flying, Vector3 flyDirection, float speed)
    {
        this.flying = flying;
        this.flyDirection = flyDirection;
        this.flySpeed = speed;
    }
    public void FlyToVector3Stop()
    {
        this.flying = 0;
    }


    /// <summary>
    /// ..............相机控制
    /// </summary>
    public void SetCameraTargetX(float x)
    {
        cameraController.SetTargetX(x);
    }

    public void SetPlayerSpeed(float theSpeed)
    {
        this.speed = theSpeed;
    }
}
