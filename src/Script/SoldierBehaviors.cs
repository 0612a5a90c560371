/*
 * Drives an AI soldier. It shoots enemy units reported by its radar child, and otherwise walks to
 * and shoots the first standing building of the opposing side. Start picks the building list from
 * the banner: Blue takes RedDT and any other banner takes BlueDT. Start also finds the
 * SoldierRadar on the AttackDistance child. Update shares one attacktime cooldown between both
 * kinds of shot, and FixedUpdate applies knockback requested through BackOff.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoldierBehaviors : MonoBehaviour
{
    private GameObject attackTarget;
    public GameObject buttle;
    private List<GameObject> building;
    public GameObject buildingTarget;

    private Vector3 who;
    private bool backoffswitch;
    private float backOfftime;          // 擊退抗性時間
    private float backOffForce;         // 被擊退距離
    private float movementSpeed;

    private float attacktime;
    /// <summary>
    /// Seconds between shots, used for both unit and building targets.
    /// </summary>
    private float setAttackSpeed = 2.2f;

    /// <summary>
    /// True while a building is in range. While set, no new unit target is taken from the radar.
    /// </summary>
    private bool attacking;
    private SoldierRadar soldierRadar;
    public GameObject radar;

    // Start is called before the first frame update
    void Start()
    {
        // 隨身搭載攻擊陣列
        if (gameObject.GetComponent<Data>().banner == "Blue")
        {
            building = Camera.main.GetComponent<CameraControl>().centralServer.GetComponent<CentralServer>().RedDT;
        }
        else
        {
            building = Camera.main.GetComponent<CameraControl>().centralServer.GetComponent<CentralServer>().BlueDT;
        }
        // 移動速率
        movementSpeed = 1f;
        attacktime = 0;
        soldierRadar = transform.Find("AttackDistance").gameObject.GetComponent<SoldierRadar>();
    }

    // Update is called once per frame
    void Update()
    {
        // 優先尋找索敵陣列攻擊
        if (soldierRadar.attackTarget.Count != 0)
        {
            // A new unit target is taken only when none is held, the radar's first entry is not
            // null and the soldier is not attacking a building.
            if (!attackTarget)
            {
                if(soldierRadar.attackTarget[0] != null)
                {
                    if (!attacking)
                    {
                        attackTarget = soldierRadar.attackTarget[0];
                    }

                }
            }
            else
            {
                if (attackTarget != null)
                {
                    Vector3 distance = attackTarget.transform.position - transform.position;
                    // A unit farther than 3.5 is dropped, and the next frame may take the radar's
                    // first entry again.
                    if (distance.magnitude > 3.5f)
                    {
                        attackTarget = null;
                    }
                }
            }


        }
        else
        {

            attackTarget = null;

        }
        if (attackTarget)
        {
            if (attacktime <= 0)
            {
                // The cooldown resets on each shot. Because attacktime keeps falling every frame,
                // a new target is shot at once if the cooldown has already run out.
                attacktime = setAttackSpeed;

                GameObject bulletClone = Instantiate(buttle, transform.position, Quaternion.identity);
                bulletClone.GetComponent<Buttles>().Sets(attackTarget, gameObject);

                // 炮塔指向
                PublicStaticMethods.TurnTo(transform.Find("Cir").gameObject, attackTarget.transform.position, 180, false);

            }


        } // 摧毀敵方建築目標
        else if (!buildingTarget)
        {
            // Buildings are tried in list order, and the first one not broken becomes the target.
            // If all are broken, the soldier stays idle.
            for (int i = 0; i < building.Count; i++)
            {
                if (!building[i].GetComponent<Data>().broken)
                {
                    buildingTarget = building[i];
                    break;
                }
            }
        }
        else
        {
            if (buildingTarget.GetComponent<Data>().broken)
            {
                buildingTarget = null;
                attacking = false;
            }
            else
            {
                Vector3 distance = buildingTarget.transform.position - transform.position;
                // Within 3.5 the soldier stops and shoots. Farther away it walks straight toward
                // the building at movementSpeed and turns its Ani child to face it.
                if (distance.magnitude <= 3.5f)
                {
                    attacking = true;
                    if (attacktime <= 0)
                    {
                        attacktime = setAttackSpeed;
                        GameObject bulletClone = Instantiate(buttle, transform.position, Quaternion.identity);
                        bulletClone.GetComponent<Buttles>().Sets(buildingTarget, gameObject);
                    }
                }
                else
                {
                    attacking = false;
                    transform.position += (buildingTarget.transform.position - transform.position).normalized * movementSpeed * Time.deltaTime;
                    PublicStaticMethods.TurnTo(transform.Find("Ani").gameObject, buildingTarget.transform.position, 180, false);
                }
            }

        }
        attacktime -= Time.deltaTime;
    }
    public void BackOff(Vector3 who, float time, float force)
    {
        // Requests made during a running knockback are ignored, which gives knockback resistance
        // until backOfftime runs out.
        if (!backoffswitch)
        {
            this.who = who;
            backOfftime = time;
            backOffForce = force;
            backoffswitch = true;
        }
    }
    private void FixedUpdate()
    {
        // 击退：抗性时间内不再被击退
        if (backoffswitch)
        {
            if (backOfftime <= 0)
            {
                backoffswitch = false;
            }
            else
            {
                transform.position += (transform.position - who).normalized * Time.deltaTime * backOffForce;
                // Force loses 30 percent each physics step, for example 10, then 7, then 4.9, so
                // the push fades. A zero offset from who normalizes to a zero vector and moves
                // nothing.
                backOffForce -= backOffForce * 0.3f;
                backOfftime -= Time.deltaTime;
            }
        }
    }
}
