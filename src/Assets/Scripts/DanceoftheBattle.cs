/*
 * Keeps a list of Player-tagged objects inside this trigger whose Data banner differs from the
 * parent's Data banner. It adds them on enter and, on exit, removes the first entry whose Data ID
 * matches the leaving collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class DanceoftheBattle : MonoBehaviour
{
    public GameObject up;
    public GameObject down;
    public GameObject left;
    public GameObject right;

    /// <summary>
    /// Filled only by OnTriggerEnter2D with opposing players and emptied entry by entry in
    /// OnTriggerExit2D.
    /// </summary>
    List<GameObject> targetPlayer = new List<GameObject>();

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision && collision.tag == "Player")
        {
            if (collision.GetComponent<Data>().banner != transform.parent.GetComponent<Data>().banner)
            {
                targetPlayer.Add(collision.gameObject);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision && collision.tag == "Player")
        {
            if (targetPlayer.Count != 0)
            {
                for (int i = 0; i < targetPlayer.Count; i++)
                {
                    // Entries are matched by Data ID rather than by object reference, so only the
                    // first entry with that ID is removed.
                    if (collision.GetComponent<Data>().ID == targetPlayer[i].transform.GetComponent<Data>().ID)
                    {
                        targetPlayer.RemoveAt(i);
                        break;
                    }
                }
            }
        }
    }
}
