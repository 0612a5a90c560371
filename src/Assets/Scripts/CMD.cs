/*
 * Watches six letter keys for typed cheat codes. Each press of T, E, S, G, U or N is pushed into
 * two sliding windows, one holding the last four keys and one the last three, and Tests compares
 * them with "TEST" and "GUN". A "GUN" match toggles the test gun, parenting it to the current
 * player when it turns on, and a "TEST" match toggles both speed test objects together. Other keys
 * are never recorded, so they neither count toward a code nor break one.
 */
using System.Collections.Generic;
using UnityEngine;

public class CMD : MonoBehaviour
{
    public GameObject testAttackSpeed; //攻速测试
    public GameObject testMovementSpeed; //移速测试

    public GameObject testGun; //枪测试
    /// <summary>
    /// Holds the last four recorded keys, oldest first, which are compared against T, E, S, T.
    /// </summary>
    private List<string> strTest = new List<string>();
    /// <summary>
    /// Holds the last three recorded keys, oldest first, which are compared against G, U, N.
    /// </summary>
    private List<string> strGun = new List<string>();
    /// <summary>
    /// Tracks whether the gun is shown; it flips on each "GUN" match.
    /// </summary>
    private bool gunTrue;
    /// <summary>
    /// Tracks whether the speed tests are shown; it flips on each "TEST" match.
    /// </summary>
    private bool testTrue;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        // Every handled key updates both windows, so typing TEST also shifts the gun window and
        // the reverse. The six key blocks differ only in the letter they push.
        if (Input.GetKeyDown(KeyCode.T))
        {
            // Once the window is full, the oldest entry is dropped before appending, which keeps
            // it at exactly four; for example, [T,E,S,S] plus T gives [E,S,S,T].
            if (strTest.Count == 4)
            {
                strTest.RemoveAt(0);
                strTest.Add("T");
            }
            else
            {
                strTest.Add("T");
            }

            if (strGun.Count == 3)
            {
                strGun.RemoveAt(0);
                strGun.Add("T");
            }
            else
            {
                strGun.Add("T");
            }
            Tests();

        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            if (strTest.Count == 4)
            {
                strTest.RemoveAt(0);
                strTest.Add("E");
            }
            else
            {
                strTest.Add("E");
            }

            if (strGun.Count == 3)
            {
                strGun.RemoveAt(0);
                strGun.Add("E");
            }
            else
            {
                strGun.Add("E");
            }
            Tests();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            if (strTest.Count == 4)
            {
                strTest.RemoveAt(0);
                strTest.Add("S");
            }
            else
            {
                strTest.Add("S");
            }

            if (strGun.Count == 3)
            {
                strGun.RemoveAt(0);
                strGun.Add("S");
            }
            else
            {
                strGun.Add("S");
            }
            Tests();
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            if (strTest.Count == 4)
            {
                strTest.RemoveAt(0);
                strTest.Add("G");
            }
            else
            {
                strTest.Add("G");
            }

            if (strGun.Count == 3)
            {
                strGun.RemoveAt(0);
                strGun.Add("G");
            }
            else
            {
                strGun.Add("G");
            }
            Tests();
        }

        if (Input.GetKeyDown(KeyCode.U))
        {
            if (strTest.Count == 4)
            {
                strTest.RemoveAt(0);
                strTest.Add("U");
            }
            else
            {
                strTest.Add("U");
            }

            if (strGun.Count == 3)
            {
                strGun.RemoveAt(0);
                strGun.Add("U");
            }
            else
            {
                strGun.Add("U");
            }
            Tests();
        }

        if (Input.GetKeyDown(KeyCode.N))
        {
            if (strTest.Count == 4)
            {
                strTest.RemoveAt(0);
                strTest.Add("N");
            }
            else
            {
                strTest.Add("N");
            }

            if (strGun.Count == 3)
            {
                strGun.RemoveAt(0);
                strGun.Add("N");
            }
            else
            {
                strGun.Add("N");
            }
            Tests();
        }
    }

    /// <summary>
    /// A window is checked only when it is full. Each mismatching position lowers m, so a match
    /// leaves m equal to the window length.
    /// </summary>
    private void Tests()
    {
        //枪测试
        if (strGun.Count == 3)
        {
            int m = 3;
            for (int i = 0; i<3; i++)
            {
                string s="";
                if (i == 0)
                {
                    s = "G";
                }
                else if (i == 1)
                {
                    s = "U";
                }
                else if (i == 2)
                {
                    s = "N";
                }

                if (strGun[i] != s)
                {
                    m--;
                }
            }

            // Example: pressing G, U, N leaves strGun = [G,U,N], m stays 3 and the gun toggles.
            // The window keeps [G,U,N] until the next key, so one more N gives [U,N,N] and no
            // match.
            if (m == 3)
            {
                if (gunTrue)
                {
                    testGun.SetActive(false);
                    gunTrue = false;
                }
                else
                {
                    testGun.SetActive(true);
                    gunTrue = true;


                    // The player is looked up only when switching on; if none is returned, the gun
                    // is shown wherever it already was.
                    GameObject Player = Camera.main.GetComponent<CameraControl>().GetPlayer();

                    if (Player)
                    {
                        // With worldPositionStays false the gun keeps its local transform, and the
                        // next line zeroes its local position so it sits on the player's origin.
                        testGun.transform.SetParent(Player.transform, false);
                        testGun.transform.localPosition = new Vector3(0f, 0f, 0f);
                    }
                }
            }
        }


        //攻速测试
        if (strTest.Count == 4)
        {
            int m = 4;
            for (int i = 0; i < 4; i++)
            {
                string s = "";
                if (i == 0)
                {
                    s = "T";
                }
                else if (i == 1)
                {
                    s = "E";
                }
                else if (i == 2)
                {
                    s = "S";
                }
                else if (i == 3)
                {
                    s = "T";
                }

                if (strTest[i] != s)
                {
                    m--;
                }
            }

            // Both speed test objects are switched together as a pair.
            if (m == 4)
            {
                if (testTrue)
                {
                    testAttackSpeed.SetActive(false);
                    testMovementSpeed.SetActive(false);
                    testTrue = false;
                }
                else
                {
                    testAttackSpeed.SetActive(true);
                    testMovementSpeed.SetActive(true);
                    testTrue = true;
                }
            }
        }
    }
}
