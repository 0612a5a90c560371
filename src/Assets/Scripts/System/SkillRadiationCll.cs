/*
 * Timed area burst: triggers in the first 0.05 seconds add Player and Soldier objects to a list.
 * The next Update spawns circle and boom effects and deals twice the owner's dynamic attack power
 * to each listed object of another banner. It shows each result as floating text and destroys
 * itself. An object entering more than once is listed, and hit, once per entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillRadiationCll : MonoBehaviour
{
    private string banner = "";
    public GameObject circle;
    public GameObject boom;
    float time = 0.05f;

    private List<GameObject> targets = new List<GameObject>();
    GameObject master;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (time > 0)
        {
            time -= Time.deltaTime;
        }
        else
        {
           GameObject c = Instantiate(circle, transform.position, Quaternion.identity);
            GameObject b = Instantiate(boom, transform.position, Quaternion.identity);
            Destroy(b, 0.6f);

            if (targets.Count != 0)
            {
                for (int n = 0; n < targets.Count; n++)
                {
                    if (targets[n] && targets[n].GetComponent<Data>().banner != banner) 
                    {

                        float damage = master.GetComponent<Data>().abilitys.dynamic_attack_power;
                        // Example: attack power 50 requests 100 damage, before whatever
                        // VitalityDown2 applies.
                        float d = PublicStaticMethods.VitalityDown2(master, targets[n], damage * 2.0f);

                        Camera.main.GetComponent<CameraControl>().showtext.GetComponent<TextControl>().CreateText(targets[n], d.ToString(), new Color(1, 0.8f, 0, 1), 1.5f);
                    }
                }
            }

            Destroy(this.gameObject);
        }

    }

    /// <summary>
    /// Must be called before the window ends, as Update reads the owner's Data.
    /// </summary>
    public void SetMaster(GameObject master)
    {
        banner = master.GetComponent<Data>().banner;
        this.master = master;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision != null && time>0)
        {
            if (collision.tag == "Player" || collision.tag == "Soldier")
            {
               
                targets.Add(collision.gameObject); 
            }

        }
    }
}
