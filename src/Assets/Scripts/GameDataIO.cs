/*
 * Loads Save.json from the working directory with JsonUtility, returning an empty item list when
 * the file is absent.
 */
using System.IO;
using UnityEngine;

public class GameDataIO
{
    public static JsonDatas ReadJson()
    {
        JsonDatas jsonData = new JsonDatas();
        if (File.Exists("Save.json"))
        {
            jsonData = JsonUtility.FromJson<JsonDatas>(File.ReadAllText("Save.json"));
        }
        return jsonData;
    }
}
