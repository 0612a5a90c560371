/*
 * Tracks enemy units inside the parent unit's 2D trigger and picks the parent's attack target from
 * them. OnTriggerEnter2D and OnTriggerExit2D sort each enemy by tag and Data.species into
 * per-category lists and into allEnemy. AddEnemyUnit and RemoveEnemyUnit match entries by Data.ID.
 * Each frame, Update keeps the parent Behaviors' current target while it is still listed in
 * allEnemy; otherwise UpdateEnemy picks a new one by category priority. Friend and foe are told
 * apart by comparing each unit's Data.banner with the banner read from the parent.
 */
using System.Collections.Generic;
using UnityEngine;
public class Radar : MonoBehaviour
{
    /// <summary>
    /// Holds every enemy currently in range, whatever its category. Update uses it only to check
    /// whether the current attack target is still in range.
    /// </summary>
    private List<GameObject> allEnemy = new List<GameObject>();
    private List<GameObject> targetPlayers = new List<GameObject>();
    private List<GameObject> targetSoldiers = new List<GameObject>();
    private List<GameObject> targetSuperSoldiers = new List<GameObject>();
    private List<GameObject> targetCannonSoldiers = new List<GameObject>();
    private List<GameObject> targetBesideSoldiers = new List<GameObject>();
    private List<GameObject> targetThreat = new List<GameObject>(); // 最嚴重威脅的目標
    /// <summary>
    /// Banner of the parent unit. Units with a different banner count as enemies.
    /// </summary>
    private string banner;
    // Start is called before the first frame update
    void Start()
    {
        banner = transform.parent.gameObject.GetComponent<Data>().banner;
    }

    // Update is called once per frame
    void Update()
    {
        // Reads the parent's banner again each frame while it is still empty, so an empty value
        // read at Start is replaced once the parent's Data holds one.
        if (banner == "")
        {
            banner = transform.parent.gameObject.GetComponent<Data>().banner;
        }
        // Target selection runs only while targetThreat has no entries.
        if (targetThreat.Count == 0)
        {
            // An existing target is kept only if its ID is still found in allEnemy. In every other
            // case UpdateEnemy chooses again, and it clears the target when no enemy is in range.
            if (transform.parent.GetComponent<Behaviors>().GetAttackTarget())
            {
                bool shotOff = false;
                // 有攻擊目標物件
                // 目標是否還存在
                if (allEnemy.Count != 0)
                {
                    // Linear search by Data.ID, so a different GameObject with the same ID also
                    // counts as still present.
                    for (int i = 0; i < allEnemy.Count; i++)
                    {
                        // 如果目標還存在
                        if (allEnemy[i].GetComponent<Data>().ID == transform.parent.GetComponent<Behaviors>().GetAttackTarget().GetComponent<Data>().ID)
                        {
                            shotOff = true;
                            break;
                        }
                    }
                    if (shotOff)
                    {
                        Debug.DrawLine(transform.position, transform.parent.GetComponent<Behaviors>().GetAttackTarget().transform.position, new Color(1, 0, 1, 1));
                        // Returning here skips re-targeting, so a higher-priority enemy entering
                        // range does not replace a target that is still listed.
                        return;
                    }
                    else
                    {
                        UpdateEnemy();
                    }
                }
                else
                {
                    UpdateEnemy();
                }

            }
            else
            {
                UpdateEnemy();
            }

        }
    }
    /// <summary>
    /// 更新敵人陣列
    /// </summary>
    private void UpdateEnemy()
    {
        // Priority order is SuperSoldier, then CannonSoldier, BesideSoldier, Soldier and finally
        // Player. Within a list, the first entry is chosen, which is the earliest unit to enter
        // that is still present. Example: with a Soldier and a CannonSoldier both in range, the
        // CannonSoldier becomes the target.
        if (targetSuperSoldiers.Count != 0)
        {
            transform.parent.GetComponent<Behaviors>().SetAttackTarget(this.targetSuperSoldiers[0]); // 設定攻擊目标
            Debug.DrawLine(transform.position, this.targetSuperSoldiers[0].transform.position, new Color(1, 0, 1, 1));
        }
        else if (targetCannonSoldiers.Count != 0)
        {
            transform.parent.GetComponent<Behaviors>().SetAttackTarget(this.targetCannonSoldiers[0]); // 設定攻擊目标
            Debug.DrawLine(transform.position, this.targetCannonSoldiers[0].transform.position, new Color(1, 0, 1, 1));
        }
        else if (targetBesideSoldiers.Count != 0)
        {
            transform.parent.GetComponent<Behaviors>().SetAttackTarget(this.targetBesideSoldiers[0]); // 設定攻擊目标
            Debug.DrawLine(transform.position, this.targetBesideSoldiers[0].transform.position, new Color(1, 0, 1, 1));
        }
        else if (targetSoldiers.Count != 0)
        {
            Debug.DrawLine(transform.position, this.targetSoldiers[0].transform.position, new Color(1, 0, 1, 1));
            transform.parent.GetComponent<Behaviors>().SetAttackTarget(this.targetSoldiers[0]); // 設定攻擊目标

        }
        else if (targetPlayers.Count != 0)
        {
            Debug.DrawLine(transform.position, this.targetPlayers[0].transform.position, new Color(1, 0, 1, 1));
            transform.parent.GetComponent<Behaviors>().SetAttackTarget(this.targetPlayers[0]); // 設定攻擊目标
        }
        else
        {
            // No enemy is in any list, so the parent's target is cleared and Update keeps calling
            // here each frame.
            transform.parent.GetComponent<Behaviors>().SetAttackTarget(null);
        }
    }
    /// <summary>
    /// 感知單位加入
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision)
        {
            // Only units tagged Player or Soldier with a foreign banner are recorded.
            // Soldier-tagged units whose species is not one of the four named ones are ignored.
            if (collision.tag == "Player")
            {
                if (collision.gameObject.GetComponent<Data>().banner != banner)
                {
                    AddEnemyUnit(this.targetPlayers, collision.gameObject);
                    // Each enemy goes into its category list and into allEnemy, and both lists are
                    // deduplicated by ID.
                    AddEnemyUnit(allEnemy, collision.gameObject);
                }

            }
            else if (collision.tag == "Soldier")
            {
                if (collision.gameObject.GetComponent<Data>().banner != banner)
                {
                    string species = collision.gameObject.GetComponent<Data>().species;
                    if (species == "Soldier")
                    {
                        AddEnemyUnit(this.targetSoldiers, collision.gameObject);
                        AddEnemyUnit(allEnemy, collision.gameObject);
                    }
                    else if (species == "SuperSoldier")
                    {
                        AddEnemyUnit(this.targetSuperSoldiers, collision.gameObject);
                        AddEnemyUnit(allEnemy, collision.gameObject);
                    }
                    else if (species == "CannonSoldier")
                    {
                        AddEnemyUnit(this.targetCannonSoldiers, collision.gameObject);
                        AddEnemyUnit(allEnemy, collision.gameObject);
                    }
                    else if (species == "BesideSoldier")
                    {
                        AddEnemyUnit(this.targetBesideSoldiers, collision.gameObject);
                        AddEnemyUnit(allEnemy, collision.gameObject);
                    }
                }
            }
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {

    }
    /// <summary>
    /// 感知單位移除
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision)
        {
            if (collision.tag == "Player")
            {
                // Player exits are removed without a banner check. Because removal matches by ID,
                // a unit that is not in the lists leaves them unchanged.
                RemoveEnemyUnit(this.targetPlayers, collision.gameObject);
                RemoveEnemyUnit(allEnemy, collision.gameObject);
            }
            else if (collision.tag == "Soldier")
            {
                if (collision.gameObject.GetComponent<Data>().banner != banner)
                {
                    string species = collision.gameObject.GetComponent<Data>().species;

                    if (species == "Soldier")
                    {
                        RemoveEnemyUnit(this.targetSoldiers, collision.gameObject);
                        RemoveEnemyUnit(allEnemy, collision.gameObject);
                    }
                    else if (species == "SuperSoldier")
                    {
                        RemoveEnemyUnit(this.targetSuperSoldiers, collision.gameObject);
                        RemoveEnemyUnit(allEnemy, collision.gameObject);
                    }
                    else if (species == "CannonSoldier")
                    {
                        RemoveEnemyUnit(this.targetCannonSoldiers, collision.gameObject);
                        RemoveEnemyUnit(allEnemy, collision.gameObject);
                    }
                    else if (species == "BesideSoldier")
                    {
                        RemoveEnemyUnit(this.targetBesideSoldiers, collision.gameObject);
                        RemoveEnemyUnit(allEnemy, collision.gameObject);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 增加敵人陣列感知单位
    /// </summary>
    private void AddEnemyUnit(List<GameObject> enemyList, GameObject newEnemy)
    {
        // Appends newEnemy only when no entry shares its Data.ID. The single-entry branch and the
        // multi-entry branch apply the same rule, and an empty list always accepts the unit.
        if (enemyList.Count != 0)
        {
            if (enemyList.Count > 1)
            {
                // Stays true until a matching ID is found, so true here means the unit is new and
                // is appended.
                bool haveSameid = true;
                for (int i = 0; i < enemyList.Count; i++)
                {
                    if (enemyList[i].GetComponent<Data>().ID == newEnemy.GetComponent<Data>().ID)
                    {
                        haveSameid = false;
                        break;
                    }
                }
                if (haveSameid)
                {
                    enemyList.Add(newEnemy);
                }
            }
            else
            {
                if (enemyList[0].GetComponent<Data>().ID != newEnemy.GetComponent<Data>().ID)
                {
                    enemyList.Add(newEnemy);
                }
            }
        }
        else
        {
            enemyList.Add(newEnemy);
        }
    }
    /// <summary>
    /// 移除敌人陣列感知单位
    /// </summary>
    private void RemoveEnemyUnit(List<GameObject> enemyList, GameObject newEnemy)
    {
        // Removes at most the first entry with a matching Data.ID. The single-entry branch gives
        // the same result as the loop, and an empty list is left untouched.
        if (enemyList.Count != 0)
        {
            // 敵人陣列中的成分超過兩個
            if (enemyList.Count > 1)
            {
                for (int i = 0; i < enemyList.Count; i++)
                {
                    if (enemyList[i].GetComponent<Data>().ID == newEnemy.GetComponent<Data>().ID)
                    {
                        enemyList.RemoveAt(i);
                        break;
                    }
                }
            }
            else
            {
                if (enemyList[0].GetComponent<Data>().ID == newEnemy.GetComponent<Data>().ID)
                {
                    enemyList.RemoveAt(0);
                }
            }
        }
    }

}
