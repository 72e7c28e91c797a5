using UnityEngine;

public class DropButton : MonoBehaviour
{
    public GameObject DropItem;
    private ItemDrop item;

    // Start is called before the first frame update
    void Start()
    {
        item = DropItem.GetComponent<ItemDrop>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
    }

    /// <summary>
    /// Every player contact calls Drop, but ItemDrop falls only once.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.name == "Player")
        {
            item.Drop();
        }
    }
}
