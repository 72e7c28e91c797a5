/*
 * Writes and reads PlayerData as JSON in playerData.fun under Application.persistentDataPath. Each
 * save replaces the whole file.
 */
using UnityEngine;
using System.IO;

public static class SaveSystem
{
    public static void SavePlayer(Player player)
    {
        // Same path in all three methods, so saves and loads share one file.
        string path = Application.persistentDataPath + "/playerData.fun";

        PlayerData data = new PlayerData(player);
        File.WriteAllText(path, JsonUtility.ToJson(data));
    }

    public static void SavePlayer(Player player, Vector3 position)
    {
        string path = Application.persistentDataPath + "/playerData.fun";

        PlayerData data = new PlayerData(player, position);
        File.WriteAllText(path, JsonUtility.ToJson(data));
    }

    public static PlayerData LoadPlayer()
    {
        string path = Application.persistentDataPath + "/playerData.fun";
        // When no file exists, this logs an error and returns null instead of data.
        if (File.Exists(path))
        {
            PlayerData data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(path));

            return data;
        }
        else
        {
            Debug.LogError("SaveFile doesn't exist.");
            return null;
        }
    }
}
