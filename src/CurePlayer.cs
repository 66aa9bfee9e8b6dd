/*
 * Moves the player with a joystick relative to the camera's yaw and drives the animator's
 * "cureState" integer. It also forwards camera-target and staff-effect calls from the map scripts.
 * CureSkill freezes movement and gravity for 0.73 s while the cure state plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UltimateJoystickPack;
using Newtonsoft.Json;

public class CurePlayer : MonoBehaviour
{
    /// <summary>
    /// 摄像机控制器
    /// </summary>
    public CameraControllerSpi cameraController;

    public UltimateJoystick FoxMoveJoystick;

    public float speed = 3.0f;
    public float gravity = 1.0f;

    /// <summary>
    /// 角色控制器
    /// </summary>
    private CharacterController playerCC;
    private Vector3 moveDirection = Vector3.zero;
    private Transform cameraTransform;

    private Animator animator;
    private int cureState;
    //0-idle
    //1-run
    //2-cure

    public GameObject staffEffect;

    void Start()
    {
        cureState = 0;

        animator = GetComponent<Animator>();
        playerCC = GetComponent<CharacterController>();
        cameraTransform = Camera.main.transform;

    }

    void Update()
    {
        // In the cure state, neither movement nor gravity is applied; the camera still updates
        // below.
        if (cureState != 2)
        {
            if (FoxMoveJoystick.GetJoystickState())
            {
                float tempMoveJoystickHorizontal = FoxMoveJoystick.GetHorizontalAxis();
                float tempMoveJoystickVertical = FoxMoveJoystick.GetVerticalAxis();
                float distance = FoxMoveJoystick.GetDistance();

                // Atan2(h, v) measures the stick angle clockwise from straight up: (1,0) gives 90,
                // (0,-1) gives 180 and (-1,0) gives -90, which the next line turns into 270.
                // Adding the camera yaw makes pushing up move the player away from the camera.
                float moveAngle = Mathf.Atan2(tempMoveJoystickHorizontal, tempMoveJoystickVertical) * Mathf.Rad2Deg;
                moveAngle = moveAngle < 0 ? 360 + moveAngle : moveAngle;

                playerCC.transform.eulerAngles = new Vector3(0, cameraTransform.eulerAngles.y + moveAngle, 0);

                // Only yaw is set, so forward has no vertical part. moveDirection is reassigned
                // every frame, so the gravity step below does not accumulate: the player drops by
                // gravity × deltaTime each frame, however long it has been falling.
                moveDirection = transform.forward * distance * speed * Time.deltaTime;

                if (cureState != 1)
                {
                    cureState = 1;
                    animator.SetInteger("cureState", 1);
                }
            }
            else
            {
                moveDirection = Vector3.zero;

                if (cureState != 0)
                {
                    cureState = 0;
                    animator.SetInteger("cureState", 0);
                }
            }

            moveDirection.y -= gravity * Time.deltaTime;
            playerCC.Move(moveDirection);
        }

        cameraController.CameraSet();
    }



    public void CureSkill()
    {
        cureState = 2;
        animator.SetInteger("cureState", 2);
        // SetIdle returns the state to 0 after 0.73 s; if the stick is still held, the next Update
        // switches to run.
        StartCoroutine(SetIdle());
    }

    private IEnumerator SetIdle()
    {
        yield return new WaitForSeconds(0.73f);
        animator.SetInteger("cureState", 0);
        cureState = 0;
    }

    public void SetCameraTargetX(float x)
    {
        cameraController.SetTargetX(x);
    }

    public void SetPlayerSpeed(float theSpeed)
    {
        this.speed = theSpeed;
    }

    public void SetStaffEffect(bool flag)
    {
        if (flag)
        {
            staffEffect.SetActive(true);
        }
        else
        {
            staffEffect.SetActive(false);
        }
    }


}
