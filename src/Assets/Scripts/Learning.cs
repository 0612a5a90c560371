using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Learning : MonoBehaviour
{
    void Start()
    {
        List<int> Sescoes = new List<int>();

        Sescoes.Add(0);
        Sescoes.Add(1);
        Sescoes.Add(2);
        Sescoes.Add(3);
        Sescoes.Add(4);
        Sescoes.Add(5);
        Sescoes.Add(6);
        Sescoes.Add(7);
        Sescoes.Add(8);
        Sescoes.Add(9);
        int a = 0;
        foreach (int datas in Sescoes)
        {

            if (datas == 5)
            {
                a++;
                break;
            }
        }

        Debug.Log(a);
    }
}
