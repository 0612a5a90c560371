/*
 * Runs a chain lightning hop by hop. Starter strikes one target with sounds, a shockwave, damage
 * and a floating number, moves this object onto it and stretches the beam from the previous
 * target. For 0.2 seconds Update keeps the beam between both ends; then Next picks the first
 * gathered unit whose ID was not yet hit and calls Starter again. Units are gathered by this
 * object's trigger as it moves, and the chain ends when times runs out, no candidate is left, or
 * an end of the beam disappears.
 */
using System.Collections.Generic;
using UnityEngine;

public class MagicButtleControl : MonoBehaviour
{
    private GameObject starting; //起点
    private GameObject target; //目标
    /// <summary>
    /// Filled by OnTriggerEnter2D and never cleared, so units met near earlier hops stay eligible
    /// later, and the same unit can appear more than once.
    /// </summary>
    private List<GameObject> allTarget = new List<GameObject>(); //所有可能的目标
    /// <summary>
    /// Holds the Data.ID of every unit already struck.
    /// </summary>
    private List<int> overdue = new List<int>(); //已经重复目标
    public GameObject magicButtle;
    public int times; // 剩余次数
    private GameObject master;
    private bool starter;
    private float timer;
    private float settime = 0.2f; 
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (starter)
        {
            if(timer <= 0)
            {
                Next();
            }
            else
            {
                if(starting && target && magicButtle)
                {
                   

                    magicButtle.transform.position = starting.transform.position;

                    float f = (target.transform.position - starting.transform.position).magnitude;

                    // Beam length scales with distance; for example, 8 units apart gives a y scale
                    // of 2.
                    magicButtle.transform.localScale = new Vector3(1, f * 0.25f, 1);

                    PublicStaticMethods.TurnTo(magicButtle, target.transform.position); //转动
                }
                else
                {
                    // If either end is gone, the hop stops early and the beam lingers 0.2 seconds
                    // before it is removed.
                    Destroy(magicButtle, 0.2f);
                    Destroy(gameObject);
                }

                timer -= Time.deltaTime;
            }
        }
    }

    public void Starter(int times, GameObject master,GameObject starting,GameObject target, GameObject magicButtle)
    {
        Camera.main.GetComponent<CameraControl>().soundManager.PlaySound(Random.Range(0, 5),2, target.transform.position);
        Camera.main.GetComponent<CameraControl>().soundManager.PlaySound(7, 1, target.transform.position);

        transform.position = target.transform.position;
        timer = settime; //设置计时器
        this.master = master;
        this.times = times;
        // Decremented on every strike, so a first Starter call with times = 3 gives three hits in
        // all (3→2, 2→1, 1→0), after which Next ends the chain.
        this.times--;
        this.magicButtle = magicButtle;
        this.starting = starting;
        this.target = target;
        starter = true;
        // Switching the beam off and on again restarts its enable-time behaviour for each hop.
        magicButtle.SetActive(false);
        magicButtle.SetActive(true);
        overdue.Add(target.GetComponent<Data>().ID);

        //冲击波
        GameObject m_CTL = Instantiate(Camera.main.GetComponent<CameraControl>().centralServer.GetComponent<CentralServer>().radiaSkillClli, target.transform.position, Quaternion.identity);
        // The shockwave takes the beam's colour and is given both the master and the struck
        // target.
        m_CTL.GetComponent<SpriteRenderer>().color = magicButtle.GetComponent<SpriteRenderer>().color;
        m_CTL.GetComponent<SkillRadiaCll>().SetMaster(master, target);

        //计算伤害
        float c = PublicStaticMethods.VitalityDown(master, target);
        Camera.main.GetComponent<CameraControl>().showtext.GetComponent<TextControl>().CreateText(target.gameObject, c.ToString(), new Color(1, 0.6f, 0, 1), 1.8f);

        //连锁闪电
        if (starting)
        {
           

            magicButtle.transform.position = starting.transform.position;

            float f = (target.transform.position - starting.transform.position).magnitude;

            magicButtle.transform.localScale = new Vector3(1, f*0.25f, 1);

            PublicStaticMethods.TurnTo(magicButtle, target.transform.position); //转动
        }
    }

    public void Next()
    {
        if(times <= 0)
        {
            Destroy(magicButtle);
            Destroy(gameObject);
        }
        else
        {
            if(allTarget.Count != 0)
            {
                // b stays true unless a candidate is found, and null entries are skipped.
                bool b = true;
                for (int i = 0; i < allTarget.Count; i++)
                {
                    if (allTarget[i] != null)
                    {
                        if (overdue.Count != 0)
                        {
                            bool pass = true;
                            for (int m = 0; m < overdue.Count; m++)
                            {
                                if (allTarget[i].GetComponent<Data>().ID == overdue[m])
                                {
                                    pass = false;
                                    break;
                                }
                            }

                            if (pass)
                            {
                                // The current target becomes the new starting point, so the beam
                                // jumps from unit to unit.
                                Starter(times, master, target, allTarget[i], magicButtle);
                                b = false;
                                break;
                            }
                        }
                        else
                        {
                            Starter(times, master, target, allTarget[i], magicButtle);
                            b = false;
                            break;
                        }
                    }
                
                }
                if (b)
                {
                    Destroy(magicButtle);
                    Destroy(gameObject);
                }
            }
            else
            {
                Destroy(magicButtle);
                Destroy(gameObject);
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
       if(collision)
        {
            if(collision.tag == "Player" || collision.tag == "Soldier")
            {
                // Only units that share the current target's banner are collected, and none are
                // collected while there is no target.
                if (target && collision.GetComponent<Data>().banner == target.GetComponent<Data>().banner)
                {
                    allTarget.Add(collision.gameObject);
                }
            }
        }
    }
}
