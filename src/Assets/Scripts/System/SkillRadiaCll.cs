/*
 * Short-lived area hit that spares one main target. During its first 0.05 seconds its 2D trigger
 * collects Player and Soldier objects. The first Update after that spawns an explosion circle and
 * deals half the owner's dynamic attack power to each collected object on another banner, except
 * the one whose Data ID matches the target. It then shows each result as floating text and
 * destroys itself. SetMaster must run before that Update, since banner, owner and target come from
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillRadiaCll : MonoBehaviour
{
    string banner = "";
    GameObject master;
    GameObject target;

    /// <summary>
    /// Collection window in seconds; triggers register only while it is above zero.
    /// </summary>
    float time = 0.05f;
    public GameObject circle;

    private List<GameObject> targets = new List<GameObject>();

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

            // A tint on this object, if not white, carries over to the explosion's AniBoom sprite.
            if (GetComponent<SpriteRenderer>().color != Color.white)
            {
                
                c.transform.Find("AniBoom").GetComponent<SpriteRenderer>().color = GetComponent<SpriteRenderer>().color;
            }
            
            Destroy(c, 0.6f);

            if (targets.Count != 0)
            {
                for (int n = 0; n < targets.Count; n++)
                {
                    // Collected objects destroyed since entering test false here and are skipped.
                    if (targets[n])
                    {
                        Data data = targets[n].GetComponent<Data>();

                        if (data.banner != banner)
                        {
                            float damage = master.GetComponent<Data>().abilitys.dynamic_attack_power;

                            // With a target set, the object sharing its ID takes no splash; with
                            // none, every enemy in range is hit.
                            if (target)
                            {
                                if (data.ID != target.GetComponent<Data>().ID)
                                {
                                    // Example: attack power 80 asks for 40 damage; the text shows
                                    // whatever VitalityDown2 returns.
                                    float d = PublicStaticMethods.VitalityDown2(master, targets[n], damage * 0.50f);
                                    Camera.main.GetComponent<CameraControl>().showtext.GetComponent<TextControl>().CreateText(targets[n], d.ToString(), new Color(1, 0.8f, 0, 1), 1.5f);

                                }
                            }
                            else
                            {
                                float d = PublicStaticMethods.VitalityDown2(master, targets[n], damage * 0.50f);
                                Camera.main.GetComponent<CameraControl>().showtext.GetComponent<TextControl>().CreateText(targets[n], d.ToString(), new Color(1, 0.8f, 0, 1), 1.5f);
                            }
                            
                            
                        }
                    }
                }
            }

            Destroy(this.gameObject);
        }
    }

    public void SetMaster(GameObject master,GameObject target)
    {
        banner = master.GetComponent<Data>().banner;
        this.master = master;
        this.target = target;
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
