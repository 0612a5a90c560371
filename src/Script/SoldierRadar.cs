/*
 * Keeps the public attackTarget list of enemy Player and Soldier units inside this trigger, which
 * SoldierBehaviors on the parent reads. Enemies are units whose Data.banner differs from the
 * parent's. Entries are deduplicated by Data.ID on enter and removed by Data.ID on exit. Update
 * only draws a debug line to the first entry, in a color chosen per radar.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoldierRadar : MonoBehaviour
{
    public List<GameObject> targetThreat = new List<GameObject>(); // 最嚴重威脅的目標
    public List<GameObject> attackTarget = new List<GameObject>(); // 攻擊目標
    private Color colors;
    // Start is called before the first frame update
    void Start()
    {
        // Each channel is an integer from 50 to 99 scaled by 0.01, giving 0.5 to 0.99, so lines
        // from different radars can be told apart.
        colors = new Color(Random.Range(50, 100) * 0.01f, Random.Range(50, 100) * 0.01f, Random.Range(50, 100) * 0.01f);
    }

    // Update is called once per frame
    void Update()
    {
        // The debug line is drawn only while targetThreat has no entries.
        if (targetThreat.Count == 0)
        {
            if (attackTarget.Count != 0)
            {
                Debug.DrawLine(transform.position, attackTarget[0].transform.position, colors);
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision)
        {
            string bannerCode = transform.parent.GetComponent<Data>().banner;
            if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Soldier")
            {
                if (collision.gameObject.GetComponent<Data>().banner != transform.parent.gameObject.GetComponent<Data>().banner)
                {
                    // haveSameid stays true while no listed entry shares the ID, so true means the
                    // unit is new and is appended.
                    if (attackTarget.Count != 0)
                    {
                        bool haveSameid = true;
                        for (int i = 0; i < attackTarget.Count; i++)
                        {
                            if (collision.gameObject.GetComponent<Data>().ID == attackTarget[i].GetComponent<Data>().ID)
                            {
                                haveSameid = false;
                                break;
                            }
                        }
                        if (haveSameid)
                        {
                            attackTarget.Add(collision.gameObject);
                        }
                    }
                    else
                    {
                        attackTarget.Add(collision.gameObject);
                    }

                }
            }





        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {

    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision)
        {
            string bannerCode = transform.parent.GetComponent<Data>().banner;
            // Exits are processed only when either list has entries, but only attackTarget is
            // changed. The first entry with a matching ID is removed.
            if (attackTarget.Count != 0 || targetThreat.Count != 0)
            {
                if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Soldier")
                {
                    if (collision.gameObject.GetComponent<Data>().banner != transform.parent.gameObject.GetComponent<Data>().banner)
                    {
                        if (attackTarget.Count != 0)
                        {
                            for (int i = 0; i < attackTarget.Count; i++)
                            {
                                if (collision.gameObject.GetComponent<Data>().ID == attackTarget[i].GetComponent<Data>().ID)
                                {
                                    attackTarget.RemoveAt(i);
                                    break;
                                }
                            }
                        }
                    }

                }
            }


        }

    }

}
