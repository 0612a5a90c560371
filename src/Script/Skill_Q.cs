/*
 * Runs a one-shot lightning strike. For its first 0.02 seconds it collects enemy units touching
 * its trigger, then hits the one with the lowest dynamic_vitality and destroys itself. Start takes
 * the banner from the parent, and trigger contacts are ignored until a banner is set, so an
 * instance without a parent collects nothing. The strike deals damage through
 * PublicStaticMethods.VitalityDown, plays a sound, shows the damage number and spawns hitobj. It
 * also stretches a q1 laser toward the target and, if the player's items include id 10, spawns an
 * extra radia skill on the target.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_Q : MonoBehaviour
{
    public GameObject hitobj;
    public GameObject q1;
    private string banner = "";
    private bool oneRun = true;
    /// <summary>
    /// Delay in seconds before the strike. Contacts made during this time fill targets.
    /// </summary>
    private float time = 0.02f;
    private List<GameObject> targets = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {
        if (transform.parent)
        {
            banner = transform.parent.GetComponent<Data>().banner;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (time <= 0)
        {
            // Ensures the strike runs only once, and every branch below then destroys this object.
            if (oneRun)
            {
                oneRun = false;
                if (targets.Count != 0)
                {
                    int lowhp = -1;     // 最低血量陣列號碼

                    // 尋找最低血量陣列號碼
                    if (targets.Count > 1)
                    {
                        int num = 0;    // 遍歷變數
                        float minHp = 0f;  // 最低血量
                        bool found = false;
                        // Picks the lowest vitality among non-null entries. Because the comparison
                        // is strict, a tie keeps the earlier entry. Example: vitalities 50, null,
                        // 30 give lowhp 2.
                        for (num = 0; num < targets.Count; num++)
                        {
                            if (targets[num] != null)
                            {
                                if (found)
                                {
                                    // 陣列中的生命比上層報錯生命值小
                                    if (targets[num].GetComponent<Data>().abilitys.dynamic_vitality < minHp)
                                    {
                                        minHp = targets[num].GetComponent<Data>().abilitys.dynamic_vitality;
                                        lowhp = num;
                                    }
                                }
                                else
                                {
                                    found = true;
                                    minHp = targets[num].GetComponent<Data>().abilitys.dynamic_vitality;
                                    lowhp = num;
                                }
                            }
                        }
                    }
                    else
                    {
                        // With a single entry, lowhp stays -1 if that entry is null, which sends
                        // control to the destroy-only branch.
                        if (targets[0] != null)
                        {
                            lowhp = 0;
                        }
                    }

                    // 針對低血量目標發動攻擊
                    if (lowhp >= 0)
                    {
                        // 計算承受傷害
                        float damageOutput = PublicStaticMethods.VitalityDown(transform.parent.gameObject, targets[lowhp], false);
                        Camera.main.GetComponent<CameraControl>().soundManager.PlaySound(0, 0, targets[lowhp].transform.position);
                        Camera.main.GetComponent<CameraControl>().showtext.GetComponent<TextControl>().CreateText(targets[lowhp].gameObject, damageOutput.ToString(), new Color(1, 0.7f, 0, 1), 1.7f, false);
                        Instantiate(hitobj, targets[lowhp].transform.position, Quaternion.identity);

                        // 估算目標與技能創建位置物件的X/Y軸向量距離
                        float length;
                        Vector3 differentDis = targets[lowhp].transform.position - transform.position;
                        // Distance in the X/Y plane only, so z differences are ignored. Example:
                        // an offset of (3, 4, z) gives length 5.
                        length = Mathf.Sqrt(differentDis.x * differentDis.x + differentDis.y * differentDis.y);

                        // 創建打擊電流雷射容器
                        GameObject lasterClone = Instantiate(q1, transform.position, Quaternion.identity);
                        // Multiplies the laser's y scale by the distance so it spans the gap, for
                        // example by 5 for an offset of (3, 4).
                        lasterClone.transform.localScale = new Vector3(lasterClone.transform.localScale.x, lasterClone.transform.localScale.y * length, lasterClone.transform.localScale.z);
                        TurnTo(lasterClone, targets[lowhp].transform.position, 0);

                        // 霹靂幻創建技能
                        Data TargetPlayerData = Camera.main.GetComponent<CameraControl>().playerData;
                        // Scans the items of the camera's playerData rather than the caster's. The
                        // break stops at the first item with id 10, so at most one extra skill is
                        // spawned.
                        if (TargetPlayerData.items.item.Count > 0)
                        {
                            for (int i = 0; i < TargetPlayerData.items.item.Count; i++)
                            {
                                if (TargetPlayerData.items.item[i] != null)
                                {
                                    if (TargetPlayerData.items.item[i].id == 10)
                                    {
                                        Instantiate(Camera.main.GetComponent<CameraControl>().centralServer.GetComponent<CentralServer>().radiaSkillClli, targets[lowhp].transform.position, Quaternion.identity).GetComponent<SkillRadiaCll>().SetMaster(Camera.main.GetComponent<CameraControl>().playerData.gameObject, targets[lowhp]);
                                        break;
                                    }
                                }

                            }
                        }

                        // 刪除雷射物件
                        Destroy(lasterClone, 0.1f);
                        // Destroy this skill object
                        Destroy(gameObject, 0f);
                    }
                    else
                    {
                        // Destroy this skill object
                        Destroy(gameObject, 0f);
                    }
                }
                else
                {
                    // Destroy this skill object
                    Destroy(gameObject, 0f);
                }
            }
        }
        else
        {
            time -= Time.deltaTime;
        }
    }
    private void TurnTo(GameObject who, Vector3 target, float angel)
    {
        Vector3 v3 = target - who.transform.position;
        if (v3 != new Vector3(0, 0, -10))
        {
            // Rotates who about z so its local up axis faces target, offset by angel degrees;
            // 57.29578 converts radians to degrees. Example: a target straight to the right gives
            // atan2(1, 0) = 90 degrees and z = -450, the same as -90, which turns up toward +x.
            who.transform.localEulerAngles = new Vector3(0, 0, -360 + angel - Mathf.Atan2(v3.x, v3.y) * 57.29578f);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Foreign-banner Player and Soldier units are appended without deduplication. Duplicates
        // do not change the result of the minimum search.
        if (collision && banner != "")
        {
            if (collision.tag == "Player" || collision.tag == "Soldier")
            {
                if (collision.gameObject.GetComponent<Data>().banner != banner)
                {
                    targets.Add(collision.gameObject);
                }
            }
        }
    }

}
