/*
 * Drives a 2D platformer character from keyboard input. Update reads keys and sets flags,
 * FixedUpdate applies them to the Rigidbody2D, and LateUpdate passes the results to the Animator.
 * Static fields (coins, dashing, doubleJumping, DeadStop and the save/load requests) are shared
 * with other scripts, which can also call Dead, Save and Load. A save or load request is only
 * carried out on the next Update, through SaveSystem, which stores just the position.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    [SerializeField]
    public float speedX;
    private float direction;

    private Rigidbody2D myRigidbody;
    private bool ZPressed, CPressed, leftPressed, rightPressed;


    /// <summary>
    /// Static, so every script sees one count; Start sets it back to 0.
    /// </summary>
    public static int coins;//目前金錢數量
    /// <summary>
    /// Each save at a save point costs this many coins and needs at least this many.
    /// </summary>
    private int saveCost = 1;//儲存要花的金錢數量

    /// <summary>
    /// Holds the last non-zero horizontal input, so a dash goes the way the player last moved; it
    /// starts at 1, which is right.
    /// </summary>
    private float dashDirection;//Dash時的方向
    public static bool dashing;//是否dashing
    [SerializeField]
    public float dashSpeed;//Dash的速度
    /// <summary>
    /// Counts down in Update while dashing and is refilled to dashTotalTime when the dash ends.
    /// </summary>
    private float dashRemain;//Dash的剩餘時間
    public float dashTotalTime;//Dash的總時間(可以自行調整)

    //角色是否在地面上
    private bool isOnGround;

    //確認有無跳躍按下及放開
    private bool SetJump, SetDash, SetDoubleJump, SetJumpRelease;

    //跳躍初速度
    [SerializeField]
    public float jumpInitSpeed;

    //判斷是否在地面(腳的位置及有哪些是地板layer)
    [SerializeField]
    private Transform[] groundPoints;
    /// <summary>
    /// Start ORs these masks together into JumpMask, so any one of these layers counts as ground.
    /// </summary>
    [SerializeField]
    private LayerMask[] GroundLayer;

    [SerializeField]
    private float groundRadius = 0.2f;
    [SerializeField]
    private Transform center;
    [SerializeField]
    private float centerRadius = 0.4f;
    [SerializeField]
    private LayerMask isSavePoint;

    //二段跳參數
    [SerializeField]
    public float doubleJumpInitSpeed;
    public static bool doubleJumping;
    private float doubleJumpRemain;
    public float doubleJumpTotalTime;

    //存取用參數
    public static bool loading;
    /// <summary>
    /// Requests set by Save and Load, including their static forms, and carried out and cleared by
    /// CheckSaveAndLoad.
    /// </summary>
    public static bool DataSave = false;
    public static bool DataLoad = false;
    private static Vector3 SavePos;

    /// <summary>
    /// Set by Dead. While true, Update skips every control step and FixedUpdate freezes the body.
    /// Nothing in this class clears it.
    /// </summary>
    public static bool DeadStop;

    //數字疊加用
    private int JumpMask;

    //動畫
    private Animator anim;
    bool DashAnimation;



    void Start()
    {
        coins = 0;
        anim = gameObject.GetComponent<Animator>();
        myRigidbody = GetComponent<Rigidbody2D>();
        dashRemain = dashTotalTime;
        dashDirection = 1;
        dashing = false;
        doubleJumping = false;
        // Writes a save at the spawn position at once, so a later load has a file to read.
        SavePlayer(transform.position);

        //疊加會碰撞的地板
        foreach (LayerMask layer in GroundLayer)
        {
            // For example, masks 256 and 512 combine to 768, which tests both layers.
            JumpMask = layer | JumpMask;
        }

    }

    void Update()
    {
        // Runs before the DeadStop check, so F1 and F2 and pending requests still work while dead.
        CheckSaveAndLoad();
        // IsOnGround also clears doubleJumping and recharges energy on every grounded frame.
        isOnGround = IsOnGround();
        if (!DeadStop) {
            // Undoes the FreezeAll that FixedUpdate sets while DeadStop is true.
            myRigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
            ControlDash();
            // Both calls get the same ground result. A Z press on the ground starts a normal jump,
            // and a Z press in the air starts the double jump.
            ControlJump(isOnGround);
            ControlDoubleJump(isOnGround);
            ControlSave();
            ControlX();
        }
    }

    void LateUpdate()
    {
        SetAnimation();
    }

    void FixedUpdate()
    {
        Dash();
        Jump(SetJump, SetJumpRelease);
        DoubleJump(SetDoubleJump);
        // X would overwrite the dash velocity, so it is skipped while dashing.
        if (!dashing)
        {
            X();
        }

        if (DeadStop) {
            myRigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
        }
    }

    void ControlSave()
    {
        // All three must hold in the same frame: on a save point, Up pressed this frame, and
        // enough coins.
        if ((isOnSavePoint()) && Input.GetKeyDown(KeyCode.UpArrow) && coins >= saveCost)
        {
            Save(transform.position);
            coins -= saveCost;
        }
    }

    bool isOnSavePoint()
    {

        // Besides the result, a hit clears doubleJumping and recharges energy, the same as
        // standing on ground.
        Collider2D[] hits = Physics2D.OverlapCircleAll(center.position, centerRadius, isSavePoint);

        foreach (Collider2D hit in hits)
        {
            if (hit.gameObject != this.gameObject)
            {
                doubleJumping = false;
                CharacterEnergy.EnergyRecharge();
                return true;
            }
        }
        return false;
    }

    //衝刺控制
    void ControlDash()
    {
        if (!dashing)
        {
            // A dash can start only with energy left and costs one unit.
            if (Input.GetKeyDown(KeyCode.C) && CharacterEnergy.EnergyLeft() > 0)
            {
                dashing = true;
                // True only for the frame the dash starts; the next Update clears it, so the Dash
                // trigger fires once.
                DashAnimation = true;
                CharacterEnergy.EnergyDecrease(1);
            }
        }
        else
        {
            DashAnimation = false;
            // The dash ends on the first Update after the countdown reaches zero, and the timer is
            // reset for the next one.
            if (dashRemain <= 0)
            {
                dashing = false;
                dashRemain = dashTotalTime;
            }
            else
            {
                dashRemain -= Time.deltaTime;
            }

        }
    }

    //衝刺Function
    void Dash()
    {
        if (dashing)
        {
            // Vertical speed is forced to 0 on every physics step, so the player neither rises nor
            // falls during a dash.
            myRigidbody.velocity = new Vector2(dashDirection * dashSpeed, 0);
        }
    }



    //確認LayerMask是否碰到物體
    bool IsOnGround()
    {
        // Skips the check while rising faster than 0.1, so the frames just after a jump don't
        // count as grounded.
        if (myRigidbody.velocity.y <= 0.1f)
        {
            foreach (Transform point in groundPoints)
            {

                Collider2D[] hits = Physics2D.OverlapCircleAll(point.position, groundRadius, JumpMask);

                foreach (Collider2D hit in hits)
                {
                    if (hit.gameObject != this.gameObject)
                    {
                        doubleJumping = false;
                        CharacterEnergy.EnergyRecharge();
                        return true;
                    }
                }

            }

        }
        return false;
    }

    //跳躍控制
    void ControlJump(bool isOnGround)
    {
        if (isOnGround && Input.GetKeyDown(KeyCode.Z))
        {
            SetJump = true;
        }
        else if (Input.GetKeyUp(KeyCode.Z) && !doubleJumping)
        {
            SetJumpRelease = true;
        }
    }

    //跳躍function
    void Jump(bool press, bool release)
    {
        if (press)
        {
            myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, jumpInitSpeed);
            SetJump = false;
        }
        else if (release)
        {

            float velocity = myRigidbody.velocity.y;
            if (velocity > 0)
            {
                // Cuts upward speed to a tenth, giving a short hop. For example, 8 becomes 0.8. A
                // falling player is left alone.
                velocity *= 0.1f;
                myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, velocity);
            }
            SetJumpRelease = false;
        }
    }

    //二階跳躍控制
    void ControlDoubleJump(bool isOnGround)
    {
        // Allows one double jump per time in the air. Only landing or touching a save point clears
        // doubleJumping.
        if (!isOnGround && !doubleJumping && Input.GetKeyDown(KeyCode.Z))
        {
            SetDoubleJump = true;
            doubleJumping = true;
        }
    }

    //二階跳躍function
    void DoubleJump(bool state)
    {
        if (state)
        {
            myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, doubleJumpInitSpeed);
            SetDoubleJump = false;
        }
    }

    //跑步控制
    void ControlX()
    {

        leftPressed = Input.GetKey("left");
        rightPressed = Input.GetKey("right");

        if ((leftPressed && rightPressed) || (!leftPressed && !rightPressed)) //when both or none of the buttons are pressed
            direction = 0;
        else
        if (leftPressed)
        {
            direction = -1;
            // Only non-zero directions are copied, so standing still keeps the last dash
            // direction.
            dashDirection = direction;
        }
        else
        if (rightPressed)
        {
            direction = 1;
            dashDirection = direction;
        }
    }

    //跑步Function
    void X()
    {
        // Keeps the current vertical speed so gravity and jumps aren't overridden.
        myRigidbody.velocity = new Vector2(direction * speedX, myRigidbody.velocity.y);
    }

    public static void Dead()
    {
        loading = true;
        DeadStop = true;
    }

    void SetAnimation()
    {


        // SetDoubleJump is set in Update and cleared by DoubleJump in FixedUpdate, so this fires
        // while the flag is still pending.
        if (SetDoubleJump)
        {
            anim.SetTrigger("DoubleJump");
        }

        if (DashAnimation)
        {
            anim.SetTrigger("Dash");
        }

        // The signed x velocity is passed, so the value is negative when moving left.
        anim.SetFloat("speed", myRigidbody.velocity.x);
        anim.SetFloat("speed_y", myRigidbody.velocity.y);
    }

    //存檔
    public void SavePlayer(Vector3 pos)
    {
        SaveSystem.SavePlayer(this, pos);//存檔System
    }

    //檔案取用
    public void LoadPlayer()
    {

        // Reads the position stored by SaveSystem and moves the transform there.
        PlayerData data = SaveSystem.LoadPlayer();

        Vector3 pos;
        pos.x = data.position[0];
        pos.y = data.position[1];
        pos.z = data.position[2];
        transform.position = pos;

        // Clears the flag that Dead sets.
        loading = false;
    }

    public void CheckSaveAndLoad()
    {
        // F1 saves the current position and F2 loads. Both go through the request flags handled
        // below.
        if (Input.GetKeyDown(KeyCode.F1))
        {
            Save();
        }
        else if (Input.GetKeyDown(KeyCode.F2))
        {
            Load();
        }

        //存檔
        if (DataSave)
        {
            Debug.Log("SaveFile!");
            DataSave = false;
            SavePlayer(SavePos);
        }
        else if (DataLoad)//讀檔
        {
            Debug.Log("LoadFile!");
            DataLoad = false;
            LoadPlayer();
        }
    }

    public void Save()
    {
        // Unlike Save(Vector3), no height offset is added.
        SavePos = transform.position;
        DataSave = true;
    }

    public static void Load()
    {
        DataLoad = true;
    }

    public static void Save(Vector3 pos)
    {
        // Raises the stored spot by 1.8. For example, y 2.0 is saved as 3.8.
        pos.y = pos.y + 1.8f;
        SavePos = pos;
        DataSave = true;
    }
}
