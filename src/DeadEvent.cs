/*
 * Runs the respawn sequence after the player dies. While Player.DeadStop is set, controlDead
 * counts down deadStopTime seconds. It then reloads the player, restores taken energy packs and
 * saw positions, stops the player's body, and raises deadRecovery for one second. Packs are
 * tracked by child index under EnergyPacks: EnergyPackState[i] marks whether pack i is present,
 * and EnergyPackPoint[i] keeps where it started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeadEvent : MonoBehaviour
{
    public static float deadStopTime = 2f;
    private float deadRemain;
    private Vector3[] EnergyPackPoint;
    public static bool[] EnergyPackState;
    private int pack_cnt;
    public GameObject EnergyPackPrefab;
    public static bool deadRecovery;
    private GameObject EnergyPacks;
    private GameObject RespawnedPack;

    // Start is called before the first frame update
    void Start()
    {
        deadRemain = deadStopTime;
        EnergyPacks = GameObject.Find("EnergyPacks");
        // This must run first because it sets pack_cnt, which RecordEnergyPackPoint uses to size
        // its array.
        InitEnergyPackState(); // store states of energy_packs
        RecordEnergyPackPoint();

    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (Player.DeadStop)
        {
            controlDead(); //當玩家死亡，此方法會觸發
        }
        else
        {
            deadRemain = deadStopTime;//重製
        }
    }

    IEnumerator Timer1()
    {
        //等一秒
        yield return new WaitForSeconds(1);
        deadRecovery = false;
    }

    private void controlDead()
    {
        // The test is >= 0, so the reload happens on the first step after deadRemain goes
        // negative. That is just over 2 seconds with the default deadStopTime.
        if (deadRemain >= 0)
        {
            deadRemain -= Time.deltaTime;
        }
        else
        {
            //恢復所有物體的速度設定
            Player.Load();
            deadRemain = deadStopTime;
            resetEnergyPack();
            resetSaws(); //save and load saw position
            Player.DeadStop = false;
            Input.ResetInputAxes();
            Player.doubleJumping = false;
            Rigidbody2D player_rb = GameObject.Find("Player").GetComponent<Rigidbody2D>();
            player_rb.velocity = Vector2.zero;
            player_rb.angularVelocity = 0;
            // Briefly making the body Static halts any leftover motion before it becomes Dynamic
            // again.
            player_rb.bodyType = RigidbodyType2D.Static;
            player_rb.bodyType = RigidbodyType2D.Dynamic;

            deadRecovery = true; //若為true,則儲存位子的動作將停止

            // Timer1 clears deadRecovery one second later.
            StartCoroutine("Timer1");
        }
        return;
    }

    private void resetSaws()
    {
        GameObject saws = GameObject.Find("Saws");
        Rigidbody2D cur_rb2d;
        SawMovement cur_saw;
        int cnt = saws.transform.childCount;
        for (int i = 0; i < cnt; ++i)
        {
            GameObject child = saws.transform.GetChild(i).gameObject;
            cur_saw = child.GetComponent<SawMovement>();
            cur_rb2d = child.GetComponent<Rigidbody2D>();
            // Velocity is zeroed as well, so the saw does not carry its pre-death motion from the
            // restored position.
            child.transform.position = cur_saw.origin_position;
            cur_rb2d.velocity = Vector2.zero;
            cur_rb2d.angularVelocity = 0;
        }
    }

    private void resetEnergyPack()
    {
        for(int i = 0; i < pack_cnt; ++i)
        {
            if(EnergyPackState[i] == false)
            {
                // Giving the copy sibling index i lets EnergyEvent, which reads its sibling index
                // in Start, write back to slot i.
                RespawnedPack = Instantiate(EnergyPackPrefab, EnergyPackPoint[i], Quaternion.identity ,EnergyPacks.transform);
                RespawnedPack.name = "EnergyPack" + i;
                RespawnedPack.transform.SetSiblingIndex(i);
                EnergyPackState[i] = true;
            }
        }
    }

    private void InitEnergyPackState()
    {
        pack_cnt = EnergyPacks.transform.childCount;
        EnergyPackState = new bool[pack_cnt];
        for(int i = 0; i < pack_cnt; ++i)
        {
            EnergyPackState[i] = true;
        }
    }

    private void RecordEnergyPackPoint()
    {
        EnergyPackPoint = new Vector3[pack_cnt];
        GameObject child;
        for (int i = 0; i < pack_cnt; ++i)
        {
            child = EnergyPacks.transform.GetChild(i).gameObject;
            EnergyPackPoint[i] = child.transform.position;
        }
    }

}
