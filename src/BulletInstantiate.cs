/*
 * Spawns a copy of bullet at cannonLocation every 1.5 seconds of accumulated frame time.
 */
using UnityEngine;

//炸彈怪
public class BulletInstantiate : MonoBehaviour
{
    private double cooldown;
	public Rigidbody2D bullet;
	public Transform cannonLocation;
    
    void Start()
    {
		cooldown=0;
    }
	
	void Update()
    {
		cooldown+=Time.deltaTime;
		if(cooldown>=1.5)
		{
			// Zeroing discards any time past 1.5 seconds.
			cooldown=0;
			Instantiate(bullet,cannonLocation.position,cannonLocation.rotation);
		}
    }
}
