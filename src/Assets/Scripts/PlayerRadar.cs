/*
 * Keeps the list of enemy units inside this trigger collider: colliders tagged Player, Soldier,
 * BlueDT or RedDT whose Data.banner differs from the parent's are appended on enter and removed by
 * matching Data.ID on exit. Enter does not check for duplicates, and exit removes only the first
 * match.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerRadar : MonoBehaviour
{
    public List<GameObject> target;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision)
        {
            if (collision.tag == "Player" || collision.tag == "Soldier" || collision.tag == "BlueDT" ||
                collision.tag == "RedDT")
            {
                // A matching banner means the same side, so allies are never added.
                if (collision.GetComponent<Data>().banner !=
                    transform.parent.gameObject.GetComponent<Data>().banner) //阵营不同才做（而且必须加）
                {
                    target.Add(collision.gameObject);
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision && target != null)
        {
            if (collision.tag == "Player" || collision.tag == "Soldier" || collision.tag == "BlueDT" ||
                collision.tag == "RedDT")
            {
                if (collision.GetComponent<Data>().banner !=
                    transform.parent.gameObject.GetComponent<Data>().banner)
                {
                    for (int i = 0; i < target.Count; i++)
                    {
                        if (target[i].GetComponent<Data>().ID == collision.gameObject.GetComponent<Data>().ID)
                        {
                            target.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
        }
    }
}
