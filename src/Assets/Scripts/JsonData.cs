/*
 * Plain serializable records that JsonUtility fills from the save file; JsonDatas wraps the list
 * in an "item" field because JsonUtility needs an object at the root.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class JsonData
{
    public int id;
    public int price;
    public bool synthetic;
    public List<int> need;
    public List<int> ability;
    public List<int> value;
    public int skill;
    public bool superposition;
    public int number;
    public int max;
    public string name = "null";
    public string describe = "null";
}

[System.Serializable]
public class JsonDatas
{
    public List<JsonData> item = new List<JsonData>();
}
