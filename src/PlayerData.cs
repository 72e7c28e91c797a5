/*
 * Holds the data that is serialized to JSON. Each constructor fills a three-float position, and
 * neither sets health.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData
{
    public int health;
    public float[] position;

    /// <summary>
    /// Copies the player's current transform position.
    /// </summary>
    public PlayerData(Player Player)
    {
        position = new float[3];
        position[0] = Player.transform.position.x;
        position[1] = Player.transform.position.y;
        position[2] = Player.transform.position.z;
    }

    /// <summary>
    /// Stores the given position; the Player argument is not read.
    /// </summary>
    public PlayerData(Player Player, Vector3 pos)
    {
        position = new float[3];
        position[0] = pos.x;
        position[1] = pos.y;
        position[2] = pos.z;
    }

}
