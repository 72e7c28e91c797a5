/*
 * Hides theBlock once its FallenBreakBlock reports touchSth. About 5 seconds later it restores the
 * block to its starting place and shows it again.
 */
using UnityEngine;

public class Respawn : MonoBehaviour
{
    public GameObject theBlock;
    private Vector3 originalPlace;
    private float respTime;
    private float respRemain;
    private bool isDeactivate;
    private FallenBreakBlock blockScript;

    void Start()
    {
        blockScript = theBlock.GetComponent<FallenBreakBlock>();
        respTime = 5f;
        respRemain = respTime;
        isDeactivate = false;
        originalPlace = theBlock.transform.position;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (theBlock.GetComponent("FallenBreakBlock") && blockScript.touchSth)
        {
            theBlock.SetActive(false);
            isDeactivate = true;
        }

        if (isDeactivate)
        {
            // With respTime 5, the block returns on the first step after respRemain drops below
            // zero.
            if (respRemain >= 0)
            {
                respRemain -= Time.deltaTime;
            }
            else // activate
            {
                respRemain = respTime;
                theBlock.transform.position = originalPlace;
                // Making it Static undoes the Dynamic state FallenBreakBlock set, so the block
                // waits for the player again instead of falling at once.
                theBlock.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                // touchSth must be cleared before reactivating, or the next step would hide the
                // block again.
                blockScript.touchSth = false;
                theBlock.SetActive(true);
                isDeactivate = false;
            }
        }
    }
}
