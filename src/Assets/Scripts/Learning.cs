/*
 * On Start, fills a list with 0 to 9, counts the first 5 it finds, stops there and logs the count,
 * which is 1.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Learning : MonoBehaviour
{
    void Start()
    {
        List<int> numbers = new List<int>();

        numbers.Add(0);
        numbers.Add(1);
        numbers.Add(2);
        numbers.Add(3);
        numbers.Add(4);
        numbers.Add(5);
        numbers.Add(6);
        numbers.Add(7);
        numbers.Add(8);
        numbers.Add(9);
        int a = 0;
        foreach (int datas in numbers)
        {

            if (datas == 5)
            {
                a++;
                // Breaking after the first match caps a at one.
                break;
            }
        }

        Debug.Log(a);
    }
}
