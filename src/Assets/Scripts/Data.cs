/*
 * Holds a unit's combat stats and runs its attack timing. Awake gives objects tagged BlueDT or
 * RedDT a banner, the Building species and initial abilities, and Start seeds the timers and HP.
 * Each Update copies HP from abilitys.dynamic_vitality, colours a building's HP bar once a player
 * exists, and steps the wind-up and cooldown timers. UpdateAbility adds an item's stat bonuses to
 * these fields or subtracts them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Data : MonoBehaviour
{
    public string species;
    public string banner;                   // 阵营
    public int ID;                          // 唯一 ID
    public int gold;                        // 个人携带金钱
    public int price;                       // 死亡时可以获得的懒财
    public int killcount;
    public int knifecount;
    public int level;                       // TestMode1 等级系统
    public float HP;                        // 生命值
    public float armors;                    // 护甲
    public float armorsthrough;             // 护甲穿透
    public float crit;                      // 暴击率
    public float critEx;                    // 暴击倍率
    public GameObject firePoint;            // 发射点

    public Abilitys abilitys = new Abilitys();
    public Switchs switchs = new Switchs();
    public JsonDatas items = new JsonDatas();      // 物品

    GameObject player;                      // 玩家
    /// <summary>
    /// Stays true until a player is found, so a building retries the lookup every frame and colours
    /// its bar only once.
    /// </summary>
    bool getPlayerBanner = true;            // 获取玩家阵营
    public float attackTime;                // 当前攻击间隔
    public float attackBeforeTime;          // 攻击前摇，预测攻击时使用
    public float setAttackTime = 1.5f;      // 当前攻击间隔
    public float setAttackBeforeTime = 0.01f;    // 攻击前摇，预测攻击时使用
    public bool movementStop;               // 暂停移动
    public bool movementContorl = true;     // 移动控制
    public bool attacking;                  // 攻击
    public bool onAI;                       // 开启 AI
    public bool broken;                     // 击杀

    public List<GameObject> VitalityBuff = new List<GameObject>();  // 生命值 BUFF
    public List<GameObject> MagicBuff = new List<GameObject>();     // 魔法值 BUFF

    public GameObject hpBar;            // 生命条
    public GameObject magicBar;             // UI

    public LIfeBarControl hpBarData;            // UI
    public UIManager uIManager;

    private void Awake()
    {
        if (gameObject.tag == "BlueDT")
        {
            banner = "Blue";
            species = "Building";
            // Runs in Awake so the banner and abilities are set before Start reads
            // abilitys.dynamic_vitality into HP.
            abilitys.SetInitialAbilitysValue(20000, 0, 0, 0, 175, 0, 0);
        }
        else if (gameObject.tag == "RedDT")
        {
            banner = "Red";
            species = "Building";
            abilitys.SetInitialAbilitysValue(20000, 0, 0, 0, 175, 0, 0);
        }
    }

    void Start()
    {
        attackBeforeTime = setAttackBeforeTime;
        // The cooldown starts at zero, so the first attack can begin as soon as attacking is set.
        attackTime = 0;
        attacking = false;
        HP = abilitys.dynamic_vitality;

        if (gameObject.tag == "Player")
        {
            hpBarData = hpBar.GetComponent<LIfeBarControl>();
        }
    }

    void Update()
    {
        // HP is overwritten every frame from abilitys, so damage or healing has to change
        // dynamic_vitality, not HP.
        HP = abilitys.dynamic_vitality;

        if (getPlayerBanner && species == "Building")
        {
            player = Camera.main.GetComponent<CameraControl>().centralServer.GetComponent<CentralServer>().GetPlayer();

            if (player)
            {
                getPlayerBanner = false;
                if (player.GetComponent<Data>().banner == this.banner)
                {
                    transform.Find("HPLine").Find("Up").gameObject.GetComponent<SpriteRenderer>().color = Color.blue;
                }
                else
                {
                    transform.Find("HPLine").Find("Up").gameObject.GetComponent<SpriteRenderer>().color = Color.red;
                }
            }
        }
        
        // While attacking and off cooldown, the wind-up counts down first. When it reaches zero,
        // the cooldown restarts at setAttackTime and the wind-up resets. With the defaults, a
        // 0.01s wind-up is followed by a 1.5s cooldown.
        if (attacking && attackTime <= 0)
        {
            if (attackBeforeTime <= 0)
            {
                attackTime = setAttackTime;
                attackBeforeTime = setAttackBeforeTime;
            }
            else
            {
                attackBeforeTime -= Time.deltaTime;
            }
        }

        // The cooldown ticks down whether or not attacking is set, and it may end slightly below
        // zero.
        if (attackTime > 0)
        {
            attackTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// n indexes items.item. An io of 1 applies the item's bonuses, and any other value removes
    /// them, clears the slot and plays sound 4. An out-of-range or empty slot does nothing. ability
    /// and value are parallel lists read at the same index, and codes 1, 2, 9 and 14 change attack,
    /// armor, life steal and crit, while other codes are ignored.
    /// </summary>
    public void UpdateAbility(int n, int io)        // 更新属性值
    {
        if (items.item.Count > n && items.item[n] != null)
        {
            // io 0消耗  1获得
            if (io == 1)
            {
                if (items.item[n].ability != null)
                {
                    for (int i = 0; i < items.item[n].ability.Count; i++)
                    {
                        if (items.item[n].ability[i] == 1)      // 攻击力
                        {
                            abilitys.dynamic_attack_power += items.item[n].value[i];
                        }
                        else if (items.item[n].ability[i] == 2)     // 护甲
                        {
                            armors += items.item[n].value[i];  // 护甲
                        }
                        else if (items.item[n].ability[i] == 9)     // 吸血
                        {
                            abilitys.dynamic_life_steal += items.item[n].value[i];
                        }
                        else if (items.item[n].ability[i] == 14)    // 爆头
                        {
                            // The value is a percentage, so a value of 20 adds 0.2 to crit.
                            crit += items.item[n].value[i] / 100f; // 暴击
                        }
                    }
                }
            }
            else
            {
                // The slot is cleared and the sound played only when the item has an ability list.
                if (items.item[n].ability != null)
                {
                    for (int i = 0; i < items.item[n].ability.Count; i++)
                    {
                        if (items.item[n].ability[i] == 1)      // 移除攻击力
                        {
                            abilitys.dynamic_attack_power -= items.item[n].value[i];
                        }
                        else if (items.item[n].ability[i] == 2)     // 移除护甲
                        {
                            armors -= items.item[n].value[i];  // 护甲
                        }
                        else if (items.item[n].ability[i] == 9)     // 移除吸血
                        {
                            abilitys.dynamic_life_steal -= items.item[n].value[i];
                        }
                        else if (items.item[n].ability[i] == 14)    // 移除爆头
                        {
                            crit -= items.item[n].value[i] / 100f; // 暴击
                        }
                    }
                    items.item[n] = null;
                    Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(4);
                }
            }
        }
    }
}
