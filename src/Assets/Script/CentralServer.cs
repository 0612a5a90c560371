/*
 * Runs one player-controlled unit and the debug tools around it, all from a single per-frame
 * Update. Each frame it refreshes a frame counter, regenerates mana, ticks skill cooldowns, and
 * reads keys for items, skills and debug spawns. It also turns a held right-click into a move
 * destination or a target, then chases or auto-attacks that target. The methods share the player
 * object, the toPoint destination, selectedTarget and the cooldown timers. Most Update branches do
 * nothing until CreatePlayer has spawned the player, and UpdateSelectedOfRole must run before it
 * to pick the role icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CentralServer : MonoBehaviour
{
    /// <summary>
    /// Marker that is moved to the right-click destination every frame the button is held.
    /// </summary>
    public GameObject mousePositionSprite;
    /// <summary>
    /// Unit prefab instantiated both for the controlled player in CreatePlayer and for each
    /// opponent in CreateAI.
    /// </summary>
    public GameObject playerPrecast;
    /// <summary>
    /// The controlled unit; null until CreatePlayer runs, which is why nearly every Update branch
    /// tests it first.
    /// </summary>
    public GameObject player;
    public GameObject soldierBlue;
    public GameObject soldierRed;
    /// <summary>
    /// Hit effect spawned at the target's position on every auto-attack.
    /// </summary>
    public GameObject hitobj;
    public GameObject lifebarPrecast;
    /// <summary>
    /// Effect parented to the player when CreatePlayer spawns it.
    /// </summary>
    public GameObject danceOfTheBattle;
    /// <summary>
    /// Enemy picked by right-click; while set, Update chases or attacks it instead of walking to
    /// toPoint, and it is cleared when the target breaks or the click misses.
    /// </summary>
    private GameObject selectedTarget;
    /// <summary>
    /// Next unit ID; each spawn path increments it after use, so the player, soldiers and AI units
    /// get distinct IDs from this counter.
    /// </summary>
    public int createID;
    /// <summary>
    /// World-space mouse position from the latest raycast, shared by hover, right-click and R
    /// targeting.
    /// </summary>
    private Vector3 mousePoint;
    /// <summary>
    /// Destination for free movement; setting it to the player's own position stops the walk, as
    /// attacks, soldier spawns and CreatePlayer do.
    /// </summary>
    public Vector3 toPoint;
    /// <summary>
    /// Role icon prefabs; CreatePlayer picks one by role name and CreateAI picks one at random, and
    /// the copy is parented to the unit and named "Icon".
    /// </summary>
    public GameObject blademaster;
    public GameObject zhaoxin;
    public GameObject geran;
    public GameObject swordqueen;
    public GameObject dles;
    public GameObject athey;
    /// <summary>
    /// Outline prefabs parented to spawned units under the name "Edge"; ShowMouseEnter looks that
    /// child up to show a hover highlight.
    /// </summary>
    public GameObject edgeBlue;
    public GameObject edgeRed;
    public GameObject edgeOnself;
    public GameObject soldierEdgeBlue;
    public GameObject soldierEdgeRed;
    private List<int> playerIDList = new List<int>();
    /// <summary>
    /// Index 0 is both the player's spawn point and the destination of the B-key recall.
    /// </summary>
    public List<Transform> tenPlayerPosition;
    public List<GameObject> BlueDT;
    /// <summary>
    /// Order matters: right-click targeting looks a red tower up by ID in RedDT and uses its index
    /// to decide whether the towers before it must be broken first.
    /// </summary>
    public List<GameObject> RedDT;
    /// <summary>
    /// Every unit spawned here is added to this list, and its count appears in the debug text.
    /// </summary>
    public List<GameObject> gameObjectsList = new List<GameObject>();
    /// <summary>
    /// Copied from the role UI text by UpdateSelectedOfRole; CreatePlayer compares it with fixed
    /// names and falls back to the last icon when nothing matches, including when it is still
    /// empty.
    /// </summary>
    private string selectedRoleName = "";
    /// <summary>
    /// One-shot guard: after the first CreatePlayer call it is false, so later calls do nothing.
    /// </summary>
    private bool createPlayer = true;
    /// <summary>
    /// Must be true for the M key to spawn a blue soldier.
    /// </summary>
    private bool createSoldier = true;
    public GameObject selectedRoldValue;
    public GameObject gameObjectText;
    /// <summary>
    /// Set by the W skill; while true, Update pushes the player away from playerDirection with a
    /// force that decays every frame.
    /// </summary>
    private bool playerBackOff = false;

    /// <summary>
    /// 回撤值
    /// </summary>
    private float setPlayerBackOffForce = 10.5f;
    /// <summary>
    /// 回撤值
    /// </summary>
    private float playerBackOffForce = 10.5f;

    /// <summary>
    /// Flipped by the H key.
    /// </summary>
    private bool isADC = false;
    /// <summary>
    /// Mirrors whether an attack is in progress so Data.attacking is set only on the first in-range
    /// frame; it is cleared whenever the target is lost or out of range.
    /// </summary>
    private bool attacking = false;

    /// <summary>
    /// Edge object currently shown as the hover highlight; its alpha is set back to 0 before
    /// another one is shown or when the cursor leaves all units.
    /// </summary>
    private GameObject mouseIn;
    /// <summary>
    /// Projectile prefab for the W skill; each cast spawns five of them.
    /// </summary>
    public GameObject testSkill;
    public GameObject testR;

    /// <summary>
    /// Mouse point saved when W is cast; the back-off pushes the player directly away from it.
    /// </summary>
    private Vector3 playerDirection;
    /// <summary>
    /// Frames counted since the last counter refresh; it is reset to 1 on the refresh frame and
    /// then incremented in that same frame.
    /// </summary>
    private int fps = 0;
    public GameObject playerUIBar;
    /// <summary>
    /// Spawned at the target on each hit while the player carries an item with id 10.
    /// </summary>
    public GameObject radiaSkillClli;
    public GameObject radiationSkillCll;
    /// <summary>
    /// Holds the SkillLibrary component used for the Hydra and LifeBack item effects.
    /// </summary>
    public GameObject skillLibrary;
    /// <summary>
    /// Cooldown overlay prefab for skill and item slots; an item slot's overlay carries the item
    /// id, and ReleaseSkills treats any live overlay with that id as "still cooling".
    /// </summary>
    public GameObject coolingIcon;
    /// <summary>
    /// The R skill spawns magicRadar at the target and hands it a fresh magicButtle created at the
    /// player.
    /// </summary>
    public GameObject magicButtle;
    public GameObject magicRadar;
    /// <summary>
    /// Cached in Start and used for sound playback.
    /// </summary>
    public CameraControl cameraControl;
    /// <summary>
    /// Sliders read by setAttackSpeeds and SetMovementSpeed.
    /// </summary>
    public GameObject attackcontrol;
    public GameObject movementcontrol;
    /// <summary>
    /// Seeds the real-time stamp so the first counter refresh comes one interval after startup, not
    /// at the first frame.
    /// </summary>
    void Awake()
    {
        memoryTime = Time.realtimeSinceStartup;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Registers whatever is already in player, possibly null; CreatePlayer registers the
        // camera again once the real player exists.
        cameraControl = Camera.main.GetComponent<CameraControl>();
        Camera.main.GetComponent<CameraControl>().SetPlayer(player);
        // Shows the counters at once instead of waiting for the first refresh in Update.
        gameObjectText.GetComponent<Text>().text = "GameObject:" + gameObjectsList.Count.ToString() + "\r\nFPS:" + fps.ToString();
    }

    /// <summary>
    /// 设置攻击速度
    /// </summary>
    public void setAttackSpeeds()
    {
        // Maps the slider to attack time as 1.85 − 1.85·v + 0.15: v = 0 gives 2.0, v = 0.5 gives
        // 1.075 and v = 1 gives 0.15, so a higher slider means faster attacks.
        if (player)
        {
            float setAttackControlValueMin = 1.85f;
            player.GetComponent<Data>().setAttackTime = setAttackControlValueMin - setAttackControlValueMin * attackcontrol.GetComponent<Slider>().value + 0.15f;
        }
    }

    /// <summary>
    /// 设置移动速度
    /// </summary>
    public void SetMovementSpeed()
    {
        if (player)
        {
            float movementControlValueMax = 1f;
            // Slider value becomes dynamic_movement_speed unchanged; Update turns it into a move
            // speed of 2 + 3·v, so v = 0 gives 2 and v = 1 gives 5.
            player.GetComponent<Data>().abilitys.dynamic_movement_speed = movementControlValueMax * movementcontrol.GetComponent<Slider>().value;
        }
    }

    /// <summary>
    /// Mana regeneration adds backValue every SetBackMPTime seconds of scaled time, about 2 points
    /// per second at normal speed.
    /// </summary>
    private float SetBackMPTime = 0.5f;
    private int backValue = 1;
    private float backMPTimer;


    /// <summary>
    /// Afterimage prefab spawned every setIsoTime seconds while skillE is on; each copy is
    /// destroyed after 0.1 s.
    /// </summary>
    public GameObject iso;
    private float isotimer = 0;
    private float setIsoTime = 0.02f;

    /// <summary>
    /// Writes the unit count and the frame count gathered since the previous refresh.
    /// </summary>
    public void UpdataText()
    {
        gameObjectText.GetComponent<Text>().text = "GameObject:" + gameObjectsList.Count.ToString() + "\r\nFPS:" + fps.ToString();
    }

    /// <summary>
    /// 使用物品栏第n格的物品
    /// </summary>
    public void ReleaseSkills(int n)
    {
        // n is a 1-based inventory slot; the keys map 1, 2, 3 to slots 1–3 and 5, 6, 7 to slots
        // 4–6. The method runs two passes: a shared-cooldown active item (skill == 1), then
        // consumable abilities with codes 10 and 11. Both passes use live cooldown overlays as the
        // only record of readiness.
        Data data = player.GetComponent<Data>();
        int index = n - 1;
        // The count check comes first so that a slot number beyond the inventory never indexes the
        // list; callers always pass at least 1, so index is never negative.
        if (data.items.item.Count >= n && data.items.item[index] != null)
        {
            // Active items share one 5-second cooldown across every slot holding the same id, and
            // their effect fires only once per press.
            if (data.items.item[index].skill == 1)
            {
                UIManager ui = playerUIBar.GetComponent<UIManager>();
                bool ready = true;
                // Checks for a live overlay with this id and prunes destroyed overlays in one
                // sweep; i advances only when nothing was removed, so the element shifted into
                // place after a RemoveAt is not skipped.
                for (int i = 0; i < ui.coolingIcons.Count;)
                {
                    if (ui.coolingIcons[i] != null)
                    {
                        if (ui.coolingIcons[i].GetComponent<CoolingIcon>().id == data.items.item[index].id)
                        {
                            ready = false;
                        }
                        i++;
                    }
                    else
                    {
                        ui.coolingIcons.RemoveAt(i);
                    }
                }
                if (ready)
                {
                    int itemId = data.items.item[index].id;
                    // Gathers every slot holding this id so each of them shows its own overlay.
                    List<int> slots = new List<int>();
                    for (int i = 0; i < data.items.item.Count; i++)
                    {
                        if (data.items.item[i] != null && data.items.item[i].id == itemId)
                        {
                            slots.Add(i);
                        }
                    }
                    bool released = false;
                    // Example: the same item in slots 0 and 3 gives two 5-second overlays but one
                    // Hydra call and one sound, because released is set after the first slot.
                    foreach (int slot in slots)
                    {
                        GameObject icon = Instantiate(coolingIcon, Vector3.zero, Quaternion.identity);
                        icon.transform.SetParent(ui.items[slot].transform);
                        icon.transform.localScale = ui.items[slot].transform.localScale;
                        icon.transform.position = ui.items[slot].transform.position;
                        icon.GetComponent<CoolingIcon>().Starter(5, data.items.item[slot].id, false);
                        ui.coolingIcons.Add(icon);
                        if (!released)
                        {
                            skillLibrary.GetComponent<SkillLibrary>().Hydra(player);
                            released = true;
                            Camera.main.GetComponent<CameraControl>().soundManager.PlaySound(6, 1, player.transform.position);
                        }
                    }
                }
            }
            // Runs for every used slot, including an active item that was just triggered; only
            // ability codes 10 (heal through LifeBack with the matching value) and 11 (no effect
            // beyond using up a charge) are handled.
            JsonData item = data.items.item[index];
            if (item.ability != null && item.ability.Count > 0)
            {
                for (int v = 0; v < item.ability.Count; v++)
                {
                    bool lifeBack = item.ability[v] == 10;
                    if (!lifeBack && item.ability[v] != 11)
                    {
                        continue;
                    }
                    UIManager ui = playerUIBar.GetComponent<UIManager>();
                    bool ready = true;
                    // Same readiness sweep as above, repeated for each matching ability entry; an
                    // entry whose item id is still cooling is skipped.
                    for (int i = 0; i < ui.coolingIcons.Count;)
                    {
                        if (ui.coolingIcons[i] != null)
                        {
                            if (ui.coolingIcons[i].GetComponent<CoolingIcon>().id == item.id)
                            {
                                ready = false;
                            }
                            i++;
                        }
                        else
                        {
                            ui.coolingIcons.RemoveAt(i);
                        }
                    }
                    if (!ready)
                    {
                        continue;
                    }
                    GameObject icon = Instantiate(coolingIcon, Vector3.zero, Quaternion.identity);
                    icon.transform.SetParent(ui.items[index].transform);
                    icon.transform.localScale = ui.items[index].transform.localScale;
                    icon.transform.position = ui.items[index].transform.position;
                    // Consumables get a 1-second overlay carrying the item id.
                    icon.GetComponent<CoolingIcon>().Starter(1, item.id, false);
                    ui.coolingIcons.Add(icon);

                    // The stack count drops only while more than one charge remains. Example:
                    // number 3 shows 2 and returns; number 1 stays displayed as 1 and the slot is
                    // then cleared below.
                    bool lastOne = item.number <= 1;
                    if (!lastOne)
                    {
                        item.number--;
                    }
                    DragImage store = ui.storeBar.GetComponent<DragImage>();
                    ui.sixText[index].GetComponent<Text>().text = item.number.ToString();
                    store.sixText[index].GetComponent<Text>().text = item.number.ToString();
                    if (lifeBack)
                    {
                        skillLibrary.GetComponent<SkillLibrary>().LifeBack(player, 12, 1, item.value[v]);
                    }
                    Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(17);
                    // Returning here means at most one charge is used per key press, even when the
                    // item lists several matching abilities.
                    if (!lastOne)
                    {
                        return;
                    }

                    // Last charge: the slot is emptied, its counters hidden and the bar redrawn
                    // through UpdateItems.
                    data.items.item[index] = null;
                    ui.sixText[index].SetActive(false);
                    store.sixText[index].SetActive(false);
                    ui.UpdateItems(data.items);
                    // After the redraw, each live overlay is moved onto the slot that now holds an
                    // item with its id, so cooldown displays follow their items.
                    for (int i = 0; i < data.items.item.Count; i++)
                    {
                        foreach (GameObject cooling in ui.coolingIcons)
                        {
                            if (cooling != null && data.items.item[i] != null && cooling.GetComponent<CoolingIcon>().id == data.items.item[i].id)
                            {
                                cooling.transform.SetParent(transform);
                                cooling.transform.SetParent(ui.items[i].transform);
                                cooling.transform.position = ui.items[i].transform.position;
                                cooling.transform.localScale = ui.items[i].transform.localScale;
                                if (!lifeBack)
                                {
                                    Debug.Log(ui.coolingIcons.Count + "," + data.items.item.Count);
                                }
                            }
                        }
                    }
                    store.UpDateItemGrid();
                    // The overlay of the removed item is hidden, not destroyed; it stays in
                    // coolingIcons, so its id still fails the readiness check for as long as it
                    // exists.
                    icon.GetComponent<CoolingIcon>().texts.enabled = false;
                    icon.GetComponent<Image>().enabled = false;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// When true, all keyboard shortcuts and hover highlighting are skipped, but the right-click
    /// handling and movement below still run.
    /// </summary>
    public bool isInput = false;

    /// <summary>
    /// 技能键按下按下
    /// </summary> 
    public bool skillE = false;

    public GameObject skilleLight1;

    /// <summary>
    /// True while the T key has slowed time to 0.2.
    /// </summary>
    bool isButtleTime;
    int fpscount = 0;
    public GameObject gun;
    string cmd = "";
    /// <summary>
    /// Refresh interval in real seconds; because it is compared against realtimeSinceStartup, the T
    /// slowdown does not stretch it.
    /// </summary>
    private float setFPSUpdtateTime = 1;
    float memoryTime;

    /// <summary>
    /// Each frame runs in this order: the counter, mana regeneration, cooldown ticks, keyboard
    /// input (unless isInput), right-click targeting, W back-off, then chasing, attacking or
    /// walking, and finally the E afterimages. Skill timers tick before the key checks, so a
    /// cooldown that ends this frame allows a cast in the same frame.
    /// </summary>
    void Update()
    {
        if (Time.realtimeSinceStartup - memoryTime > setFPSUpdtateTime)
        {
            UpdataText();
            memoryTime = Time.realtimeSinceStartup;
            fps = 1;
        }

        fps++;



        #region 技能冷却

        if (player)
        {
            // Mana regeneration: once per interval it adds backValue and clamps to max; for
            // example 299 of 300 becomes 300, and a full pool only resets the timer. The timer
            // uses scaled time, so regeneration slows to a fifth under the T slowdown.
            if (backMPTimer <= 0)
            {
                {
                    Data d = player.GetComponent<Data>();
                    if (d.abilitys.dynamic_power_pool < d.abilitys.max_power_pool)
                    {
                        d.abilitys.dynamic_power_pool += backValue;
                        if (d.abilitys.dynamic_power_pool > d.abilitys.max_power_pool)
                        {
                            d.abilitys.dynamic_power_pool = d.abilitys.max_power_pool;
                        }
                        PowerBarControl powerBarControl = player.transform.Find("PowerLine").GetComponent<PowerBarControl>();
                        powerBarControl.UpdateDisplay();
                        powerBarControl.UpdataUIHP(d);
                    }
                }
                // The timer is re-armed whether or not mana was added, so regeneration keeps its
                // fixed rhythm.
                backMPTimer = SetBackMPTime;
            }
            else
            {
                backMPTimer -= Time.deltaTime;
            }
        }

        // Cooldown lengths in seconds; E has a separate 1-second active phase (setESkillEndTime)
        // before its 6-second cooldown.
        float setQSkillTime = 1;
        float setWSkillTime = 5;
        float setESkillTime = 6;
        float setRSkillTime = 20;
        float setDSkilltime = 30;
        float setFSkilltime = 40;
        float setESkillEndTime = 1;
        if (qSkillTimer > 0)
        {
            qSkillTimer -= Time.deltaTime;
        }
        if (wSkillTimer > 0)
        {
            wSkillTimer -= Time.deltaTime;
        }
        if (rSkillTiemr > 0)
        {
            rSkillTiemr -= Time.deltaTime;
        }
        if (fSkillTiemr > 0)
        {
            fSkillTiemr -= Time.deltaTime;
        }
        if (dSkillTiemr > 0)
        {
            dSkillTiemr -= Time.deltaTime;
        }
        // While E is active only the active-phase timer ticks, and the E cooldown only ticks once
        // E is off, so the two phases never run down at the same time.
        if (eSkill)
        {
            if (eskillEndTiemr > 0)
            {
                eskillEndTiemr -= Time.deltaTime;
            }
        }
        else
        {
            if (eSkillTiemr > 0)
            {
                eSkillTiemr -= Time.deltaTime;
            }
        }
        #endregion

        if (!isInput)
        {
            ShowMouseEnter();
            // The Alpha4 key has no binding, which is why Alpha5 maps to slot 4.
            if (Input.GetKeyDown(KeyCode.Alpha1) && player)//药剂1
            {
                ReleaseSkills(1);
            }
            if (Input.GetKeyDown(KeyCode.Alpha2) && player)//药剂2
            {
                ReleaseSkills(2);
            }
            if (Input.GetKeyDown(KeyCode.Alpha3) && player)
            {
                ReleaseSkills(3);
            }
            if (Input.GetKeyDown(KeyCode.Alpha5) && player)
            {
                ReleaseSkills(4);
            }
            if (Input.GetKeyDown(KeyCode.Alpha6) && player)
            {
                ReleaseSkills(5);
            }
            if (Input.GetKeyDown(KeyCode.Alpha7) && player)
            {
                ReleaseSkills(6);
            }
            
            // Debug key: adds 200 to both maximum and current vitality, refreshes both health
            // bars, then pushes the ability panel array whose first two entries are attack power
            // and armor, followed by fixed values.
            if (Input.GetKeyDown(KeyCode.Plus) && player)
            {
                Data data = player.GetComponent<Data>();
                float addHp = 200;
                data.abilitys.max_vitality += addHp;
                data.abilitys.dynamic_vitality += addHp;
                playerUIBar.GetComponent<UIManager>().UpdatePlayerHP(data);
                data.hpBar.GetComponent<LIfeBarControl>().UpdateRatio();
                data.hpBar.GetComponent<LIfeBarControl>().UpdateDisplay();
                float[] f = { data.abilitys.dynamic_attack_power,data.armors, 1, 0.5f,0,0,1,500};
                playerUIBar.GetComponent<UIManager>().UpdateAbilityValue(f);
            }



            // Recall: teleports to the spawn point and sets movementStop so the player does not
            // walk back to the old destination.
            if (Input.GetKeyDown(KeyCode.B) && player)
            {
                player.transform.position = tenPlayerPosition[0].transform.position;
                player.GetComponent<Data>().movementStop = true;
            }

            if (Input.GetKeyDown(KeyCode.H))
            {
                if (isADC)
                {
                    isADC = false;
                }
                else
                {
                    isADC = true;
                }
            }
            // Q, costing 10 mana: a dash toward the cursor, capped at 3 units and handed to the
            // Movements component. Example: cursor 5 units away gives a 3-unit dash. While
            // dashing, player control is disabled and the collider becomes a trigger, which stops
            // it from physically colliding.
            if (Input.GetKeyDown(KeyCode.Q) && player && qSkillTimer <= 0)
            {
                if (UseSkill(10))
                {
                    cameraControl.soundManager.PlaySound(15, 0, player.transform.position + new Vector3(0, 0, -10 + Camera.main.orthographicSize));
                    Vector3 mousPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Vector3 point = (new Vector3(mousPoint.x, mousPoint.y, 0) - player.transform.position);
                    // The distance uses only x and y, so the z difference from the screen
                    // conversion does not count toward the cap.
                    float juli = Mathf.Sqrt(point.x * point.x + point.y * point.y);
                    if (juli > 3.0f)
                    {
                        juli = 3.0f;
                    }
                    GetComponent<Movements>().AddMovementGameObject(player, point.normalized, juli, player.transform.position);
                    TurnTo(player.transform.Find("Direction").gameObject, Camera.main.ScreenToWorldPoint(Input.mousePosition), 0);
                    player.GetComponent<Data>().movementStop = true;
                    player.GetComponent<Data>().movementContorl = false;
                    player.GetComponent<Collider2D>().isTrigger = true;
                    Debug.DrawLine(player.transform.position, toPoint, Color.green, 1);
                    qSkillTimer = setQSkillTime;

                    GameObject skillIcon = Instantiate(coolingIcon, Vector3.zero, Quaternion.identity);
                    skillIcon.GetComponent<CoolingIcon>().Starter(setQSkillTime, 0, true);
                    skillIcon.transform.SetParent(playerUIBar.GetComponent<UIManager>().skills[1].transform);
                    skillIcon.transform.position = playerUIBar.GetComponent<UIManager>().skills[1].transform.position;
                    skillIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(46, 46) * playerUIBar.transform.localScale.x;
                    // qEffect is optional; when it is set, the effect follows the player's
                    // Direction child and is destroyed after 0.5 s.
                    if (qEffect)
                    {
                        GameObject q = Instantiate(qEffect, player.transform.position, Quaternion.identity);
                        q.GetComponent<AddQEffect>().Starter(player);
                        q.transform.SetParent(player.transform.Find("Direction").gameObject.transform);
                        Destroy(q, 0.5f);
                    }
                }

            }
            // W, costing 30 mana: five projectiles fanned at 0, −15, −30, +15 and +30 degrees,
            // spawned 0.3 units toward the cursor. The cast also starts the back-off away from the
            // cursor and plays the sword swing.
            if (Input.GetKeyDown(KeyCode.W) && player && wSkillTimer <= 0)
            {
                if (UseSkill(30))
                {
                    List<float> angel = new List<float>();
                    angel.Add(0);
                    angel.Add(-15);
                    angel.Add(-30);
                    angel.Add(+15);
                    angel.Add(+30);
                    toPoint = player.transform.position;
                    Vector3 point = (Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0.0f, 0.0f, 10.0f) - player.transform.position).normalized;
                    for (int i = 0; i < angel.Count; i++)
                    {
                        GameObject mDirection = Instantiate(testSkill, player.transform.position + point * 0.3f, Quaternion.identity);
                        mDirection.GetComponent<Skills>().Set(player, Vector3.zero);
                        TurnTo(mDirection, player.transform.position, -90);
                        mDirection.transform.Rotate(0, 0, angel[i]);
                    }

                    playerDirection = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
                    playerBackOff = true;
                    playerBackOffForce = setPlayerBackOffForce;
                    wSkillTimer = setWSkillTime;
                    GameObject skillIcon = Instantiate(coolingIcon, Vector3.zero, Quaternion.identity);
                    skillIcon.GetComponent<CoolingIcon>().Starter(setWSkillTime, 0, true);
                    skillIcon.transform.SetParent(playerUIBar.GetComponent<UIManager>().skills[2].transform);
                    skillIcon.transform.position = playerUIBar.GetComponent<UIManager>().skills[2].transform.position;
                    skillIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(46, 46) * playerUIBar.transform.localScale.x;
                    TurnTo(player.transform.Find("Direction").gameObject, Camera.main.ScreenToWorldPoint(Input.mousePosition), 0);
                    player.transform.Find("Direction").Find("DirectionAngleArrow").gameObject.GetComponent<SwordAnimation>().Starts(false);
                }
            }
            // E toggles only when neither the active phase nor the cooldown is running. It flips
            // skillE, which drives the arrow sprite and the afterimages, and the eSkill phase. A
            // first press starts the 1-second active phase with a yellow overlay; the next press
            // after that phase starts the 6-second cooldown.
            if (Input.GetKeyDown(KeyCode.E) && player && eskillEndTiemr <= 0 && eSkillTiemr <= 0)
            {
                // Angel2 is the sprite for turning the effect off and Angel1 for turning it on.
                Sprite eFace = player.transform.Find("Direction").Find("Angel2").GetComponent<SpriteRenderer>().sprite;
                if (skillE)
                {
                    skillE = false;
                }
                else
                {
                    skillE = true;
                    eFace = player.transform.Find("Direction").Find("Angel1").GetComponent<SpriteRenderer>().sprite;
                }
                player.transform.Find("Direction").Find("DirectionAngleArrow").GetComponent<SpriteRenderer>().sprite = eFace;

                if (eSkill)
                {

                    eSkillTiemr = setESkillTime;
                    GameObject skillIcon = Instantiate(coolingIcon, Vector3.zero, Quaternion.identity);
                    skillIcon.GetComponent<CoolingIcon>().Starter(setESkillTime, 0, true);
                    skillIcon.transform.SetParent(playerUIBar.GetComponent<UIManager>().skills[3].transform);
                    skillIcon.transform.position = playerUIBar.GetComponent<UIManager>().skills[3].transform.position;
                    skillIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(46, 46) * playerUIBar.transform.localScale.x;
                    eSkillTiemr = setESkillTime;
                    eSkill = false;
                    playerUIBar.GetComponent<UIManager>().skills[3].GetComponent<Image>().color = Color.white;
                }
                else
                {
                    eskillEndTiemr = setESkillEndTime;
                    GameObject skillIcon = Instantiate(coolingIcon, Vector3.zero, Quaternion.identity);
                    skillIcon.GetComponent<CoolingIcon>().Starter(setESkillEndTime, 0, false);
                    skillIcon.transform.SetParent(playerUIBar.GetComponent<UIManager>().skills[3].transform);
                    skillIcon.transform.position = playerUIBar.GetComponent<UIManager>().skills[3].transform.position;
                    skillIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(46, 46) * playerUIBar.transform.localScale.x;
                    skillIcon.GetComponent<Image>().color = Color.yellow;
                    eSkill = true;
                    playerUIBar.GetComponent<UIManager>().skills[3].GetComponent<Image>().color = new Color(1, 0.8f, 1, 1);
                }

            }
            // R, costing 50 mana: needs an enemy Player or Soldier on layer 9 under the cursor.
            // Mana and the cooldown are spent only when such a target is found; the spawned radar
            // receives the player, the target and a new projectile.
            if (Input.GetKeyDown(KeyCode.R) && player && rSkillTiemr <= 0)
            {
                mousePoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                RaycastHit2D clickedObj = Physics2D.Raycast(new Vector2(mousePoint.x, mousePoint.y), Vector3.back, 100, 1 << 9);
                if (clickedObj.collider != null)
                {
                    string look = clickedObj.collider.transform.parent.tag;
                    if (look == "Soldier" || look == "Player")
                    {
                        if (clickedObj.collider.transform.parent.GetComponent<Data>().banner != player.GetComponent<Data>().banner)
                        {
                            if (UseSkill(50))
                            {
                                GameObject r = Instantiate(magicRadar, clickedObj.transform.position, Quaternion.identity);
                                r.GetComponent<MagicButtleControl>().Starter(12, player, player, clickedObj.collider.transform.parent.gameObject, Instantiate(magicButtle, player.transform.position, Quaternion.identity));
                                rSkillTiemr = setRSkillTime;
                                GameObject skillIcon = Instantiate(coolingIcon, Vector3.zero, Quaternion.identity);
                                skillIcon.GetComponent<CoolingIcon>().Starter(setRSkillTime, 0, true);
                                skillIcon.transform.SetParent(playerUIBar.GetComponent<UIManager>().skills[4].transform);
                                skillIcon.transform.position = playerUIBar.GetComponent<UIManager>().skills[4].transform.position;
                                skillIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(46, 46) * playerUIBar.transform.localScale.x;
                            }
                        }
                    }
                }
            }
            // Time slowdown toggle between 1 and 0.2; every timer here that uses Time.deltaTime,
            // such as cooldowns, regeneration and afterimages, slows with it.
            if (Input.GetKeyDown(KeyCode.T))
            {
                if (isButtleTime)
                {
                    isButtleTime = false;
                    Time.timeScale = 1;

                    cameraControl.soundManager.PlayExSound(1);
                }
                else
                {
                    isButtleTime = true;
                    Time.timeScale = 0.2f;
                    cameraControl.soundManager.PlayExSound(0);
                }
            }
            // Spawns an AI opponent at the cursor.
            if (Input.GetKeyDown(KeyCode.P) && player)
            {
                CreateAI();
            }

            // C can be cast only while skillCBool is false; the effect is parented to the player
            // and receives this component. Nothing in this class sets the flag back to false.
            if (Input.GetKeyDown(KeyCode.C) && player && !skillCBool)
            {
                GameObject c = Instantiate(skillC, transform.position, Quaternion.identity);
                c.transform.SetParent(player.transform, false);
                c.GetComponent<TestCSkill>().Starter(player, this, 6f, 0.3f, 15);
                skillCBool = true;
            }
            // F, with no mana cost: a blink toward the cursor capped at 5 units, so a point 8
            // units away moves the player 5. The local toPoint hides the field, so the walking
            // destination is not changed by the blink.
            if (Input.GetKeyDown(KeyCode.F) && player && fSkillTiemr <= 0)
            {
                Vector3 toPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0, 0, 10);
                float toDistance = (toPoint - player.transform.position).magnitude;
                Vector3 Direction = (toPoint - player.transform.position).normalized;
                float maxDistance = 5.0f;
                if (toDistance <= maxDistance)
                {
                    player.transform.position += Direction * toDistance;
                }
                else
                {
                    player.transform.position += Direction * maxDistance;
                }
                fSkillTiemr = setFSkilltime;
                GameObject skillIcon = Instantiate(coolingIcon, Vector3.zero, Quaternion.identity);
                skillIcon.GetComponent<CoolingIcon>().Starter(setFSkilltime, 0, true);
                skillIcon.transform.SetParent(playerUIBar.GetComponent<UIManager>().skills[6].transform);
                skillIcon.transform.position = playerUIBar.GetComponent<UIManager>().skills[6].transform.position;
                skillIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(36, 36) * playerUIBar.transform.localScale.x;
            }
            // D only starts its 30-second cooldown overlay here.
            if (Input.GetKeyDown(KeyCode.D) && player && dSkillTiemr <= 0)
            {
                dSkillTiemr = setDSkilltime;
                GameObject skillIcon = Instantiate(coolingIcon, Vector3.zero, Quaternion.identity);
                skillIcon.GetComponent<CoolingIcon>().Starter(setDSkilltime, 0, true);
                skillIcon.transform.SetParent(playerUIBar.GetComponent<UIManager>().skills[5].transform);
                skillIcon.transform.position = playerUIBar.GetComponent<UIManager>().skills[5].transform.position;
                skillIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(36, 36) * playerUIBar.transform.localScale.x;
            }
            // N and M spawn a red or a blue soldier at the cursor and reset toPoint so the player
            // stops walking. The ID is taken from createID and then advanced.
            if (Input.GetKeyDown(KeyCode.N) && player)
            {
                if (!skillCBool)
                {
                    TurnTo(player.transform.Find("Direction").gameObject, Camera.main.ScreenToWorldPoint(Input.mousePosition), 0);
                }
                toPoint = player.transform.position;
                Vector3 point = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
                CreateSoldier(soldierRed, "Soldier", "Red", createID, point);
                createID++;
            }
            if (Input.GetKeyDown(KeyCode.M) && createSoldier && player)
            {
                if (!skillCBool)
                {
                    TurnTo(player.transform.Find("Direction").gameObject, Camera.main.ScreenToWorldPoint(Input.mousePosition), 0);
                }
                toPoint = player.transform.position;
                Vector3 point = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
                CreateSoldier(soldierBlue, "Soldier", "Blue", createID, point);
                createID++;
            }
        }


        // Runs every frame the right button is held, even while isInput is true. It moves the
        // destination marker, re-enables walking if control is allowed, and re-picks the target
        // under the cursor; anything other than a valid enemy clears the target.
        if (Input.GetKey(KeyCode.Mouse1) && player)
        {
            toPoint = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
            mousePositionSprite.transform.position = toPoint;
            if (player && player.GetComponent<Data>().movementContorl)
            {
                player.GetComponent<Data>().movementStop = false;
            }
            //实时处理按下的建
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);//生成以鼠标点击位置为起点向场景内发射的射线
            mousePoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D clickedObj = Physics2D.Raycast(new Vector2(mousePoint.x, mousePoint.y), Vector3.back, 100, 1 << 9);
            if (clickedObj.collider != null)
            {
                string look = clickedObj.collider.transform.parent.tag;
                // Only these four tags can be targets, and only when they are on the other banner
                // and not broken.
                if (look == "Player" || look == "Soldier" || look == "RedDT" || look == "BlueDT")
                {
                    Data d = clickedObj.collider.transform.parent.gameObject.GetComponent<Data>();
                    if (d.banner != player.GetComponent<Data>().banner)
                    {
                        if (!d.broken)
                        {
                            // Tower gating: the tower is looked up by ID in RedDT only. If it is
                            // not found there, dtTarget stays −1 and the previous selection is
                            // left unchanged.
                            if (look == "RedDT" || look == "BlueDT")
                            {
                                int dtTarget = -1;
                                for (int i = 0; i < RedDT.Count; i++)
                                {
                                    if (RedDT[i].GetComponent<Data>().ID == d.ID)
                                    {
                                        dtTarget = i;
                                        break;
                                    }
                                }
                                if (dtTarget > -1)
                                {
                                    // Index 0 is always targetable, index 5 needs index 3 broken,
                                    // index 6 needs 4 and 5 broken, and any other index needs the
                                    // one before it broken. Example: RedDT[2] is selected only
                                    // once RedDT[1] is broken, otherwise the selection is cleared.
                                    if (dtTarget == 0)
                                    {
                                        selectedTarget = clickedObj.collider.transform.parent.gameObject;
                                    }
                                    else if (dtTarget == 5)
                                    {
                                        if (RedDT[3].GetComponent<Data>().broken)
                                        {
                                            selectedTarget = clickedObj.collider.transform.parent.gameObject;
                                        }
                                        else
                                        {
                                            selectedTarget = null;
                                        }
                                    }
                                    else if (dtTarget == 6)
                                    {
                                        if (RedDT[4].GetComponent<Data>().broken && RedDT[5].GetComponent<Data>().broken)
                                        {
                                            selectedTarget = clickedObj.collider.transform.parent.gameObject;
                                        }
                                        else
                                        {
                                            selectedTarget = null;
                                        }
                                    }
                                    else
                                    {
                                        if (RedDT[dtTarget - 1].GetComponent<Data>().broken)
                                        {
                                            selectedTarget = clickedObj.collider.transform.parent.gameObject;
                                        }
                                        else
                                        {
                                            selectedTarget = null;
                                        }
                                    }
                                }
                            }
                            else
                            {

                                selectedTarget = clickedObj.collider.transform.parent.gameObject;
                            }
                        }
                        else
                        {
                            selectedTarget = null;
                            attacking = false;
                        }

                    }
                    else
                    {
                        selectedTarget = null;
                        attacking = false;
                    }
                }
                else
                {
                    selectedTarget = null;
                    attacking = false;
                }
            }
            else
            {
                selectedTarget = null;
                attacking = false;
            }
        }

        // Back-off: each frame the player moves away from playerDirection by force × deltaTime,
        // and the force is then multiplied by 0.7. Starting at 10.5, it falls to 0.01 or below
        // after about 20 frames, covering roughly 35 × deltaTime in total, about 0.58 units at 60
        // frames per second.
        if (playerBackOff && player)
        {
            if (playerBackOffForce <= 0.01f)
            {
                playerBackOff = false;
                playerBackOffForce = setPlayerBackOffForce;
            }
            else
            {
                player.transform.position += (player.transform.position - playerDirection).normalized * Time.deltaTime * playerBackOffForce;
                playerBackOffForce -= playerBackOffForce * 0.3f;
            }
        }
        // With a live enemy target, the player attacks when the target is listed by the radar on
        // the "AttackDistance" child, matched by ID, and chases it otherwise.
        if (selectedTarget)
        {
            Data selectedTargetData = selectedTarget.GetComponent<Data>();
            Data playerData = player.GetComponent<Data>();
            if (!selectedTargetData.broken)
            {
                if (selectedTargetData.banner != playerData.banner)
                {
                    PlayerRadar r = player.transform.Find("AttackDistance").GetComponent<PlayerRadar>();
                    if (r.target.Count != 0)
                    {
                        bool isIn = false;
                        for (int i = 0; i < r.target.Count; i++)
                        {
                            if (r.target[i].GetComponent<Data>().ID == selectedTarget.GetComponent<Data>().ID)
                            {
                                isIn = true;
                                break;
                            }
                        }
                        if (isIn)
                        {
                            if (!attacking)
                            {
                                playerData.attacking = true;
                                attacking = true;
                            }
                            // Fires a hit on every frame that attackBeforeTime is 0 or less; that
                            // timer is not re-armed here.
                            if (playerData.attackBeforeTime <= 0)
                            {
                                toPoint = player.transform.position;
                                if (playerData.movementContorl)
                                {
                                    TurnTo(player.transform.Find("Direction").gameObject, selectedTarget.transform.position, 0);
                                }
                                playerData.movementStop = true;
                                playerData.movementContorl = false;
                                // crit is a fraction. Random.Range(0, 100) returns an integer from
                                // 0 to 99, so crit 0.25 crits on 0–24, a 25% chance, and any crit
                                // of 1 or more always crits.
                                float ev = player.GetComponent<Data>().crit;
                                int dh = Random.Range(0, 100);
                                bool iscrit = false;
                                if (dh < (int)(ev * 100))
                                {
                                    iscrit = true;
                                }
                                player.transform.Find("Direction").Find("DirectionAngleArrow").gameObject.GetComponent<SwordAnimation>().Starts(iscrit);

                                GameObject hit = Instantiate(hitobj, selectedTarget.transform.position, Quaternion.identity);
                                // Damage comes from VitalityDown and is shown as floating text,
                                // flagged as a critical hit when iscrit is true.
                                float valReduce = PublicStaticMethods.VitalityDown(player, selectedTarget, iscrit);
                                Camera.main.GetComponent<CameraControl>().showtext.GetComponent<TextControl>().CreateText(selectedTarget.gameObject, valReduce.ToString(), new Color(1f, 0.7f, 0f, 1), 1.8f, iscrit);
                                // Only the first item with id 10 spawns the extra effect, so
                                // several copies of that item do not stack per hit.
                                if (playerData.items.item.Count > 0)
                                {
                                    for (int i = 0; i < playerData.items.item.Count; i++)
                                    {
                                        if (playerData.items.item[i] != null)
                                        {
                                            if (playerData.items.item[i].id == 10)
                                            {
                                                Instantiate(radiaSkillClli, selectedTarget.transform.position, Quaternion.identity).GetComponent<SkillRadiaCll>().SetMaster(player, selectedTarget);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Chasing is skipped while the arrow's local y scale is above 1; in
                            // every case the attack flags are cleared because the target is out of
                            // range.
                            if (player.transform.Find("Direction").Find("DirectionAngleArrow").gameObject.transform.localScale.y <= 1)
                            {
                                if (player && !player.GetComponent<Data>().movementStop)
                                {
                                    if (!skillCBool)
                                    {
                                        PublicStaticMethods.TurnTo(player.transform.Find("Direction").gameObject, selectedTarget.transform.position, 0, true);
                                    }
                                    float movementSpeed = 2.0f + 3 * player.GetComponent<Data>().abilitys.dynamic_movement_speed;
                                    // ToMove's result becomes movementStop, so once it returns
                                    // true the chase halts until a right-click clears the flag
                                    // again.
                                    player.GetComponent<Data>().movementStop = PublicStaticMethods.ToMove(player, selectedTarget.transform.position, movementSpeed);
                                }
                            }
                            player.GetComponent<Data>().attacking = false;
                            attacking = false;
                        }
                    }
                    else
                    {

                        if (player.transform.Find("Direction").Find("DirectionAngleArrow").gameObject.transform.localScale.y <= 1)
                        {
                            if (player && !player.GetComponent<Data>().movementStop)
                            {
                                if (!skillCBool)
                                {
                                    PublicStaticMethods.TurnTo(player.transform.Find("Direction").gameObject, selectedTarget.transform.position, 0, true);
                                }
                                float movementSpeed = 2.0f + 3 * player.GetComponent<Data>().abilitys.dynamic_movement_speed;
                                player.GetComponent<Data>().movementStop = PublicStaticMethods.ToMove(player, selectedTarget.transform.position, movementSpeed);
                            }
                        }
                        player.GetComponent<Data>().attacking = false;
                        attacking = false;
                    }
                }
                else
                {
                    // Target on the same banner: the player follows it without attacking.
                    if (player.transform.Find("Direction").Find("DirectionAngleArrow").gameObject.transform.localScale.y <= 1)
                    {
                        if (player && !player.GetComponent<Data>().movementStop)
                        {
                            if (!skillCBool)
                            {
                                PublicStaticMethods.TurnTo(player.transform.Find("Direction").gameObject, selectedTarget.transform.position, 0, true);
                            }
                            float movementSpeed = 2.0f + 3 * player.GetComponent<Data>().abilitys.dynamic_movement_speed;
                            player.GetComponent<Data>().movementStop = PublicStaticMethods.ToMove(player, selectedTarget.transform.position, movementSpeed);
                        }
                    }
                    player.GetComponent<Data>().attacking = false;
                    attacking = false;
                }
            }
            else
            {
                // A broken target is dropped, so the next frame falls through to plain movement
                // toward toPoint.
                selectedTarget = null;
                attacking = false;
            }
        }
        else
        {
            // No target: the player walks toward toPoint at 2 + 3 × dynamic_movement_speed until
            // ToMove reports arrival through movementStop.
            if (player)
            {
                if (!player.GetComponent<Data>().movementStop)
                {
                    if (!skillCBool)
                    {
                        PublicStaticMethods.TurnTo(player.transform.Find("Direction").gameObject, toPoint, 0, true);
                    }
                    float movementSpeed = 2.0f + 3 * player.GetComponent<Data>().abilitys.dynamic_movement_speed;
                    player.GetComponent<Data>().movementStop = PublicStaticMethods.ToMove(player, toPoint, movementSpeed);
                }
                player.GetComponent<Data>().attacking = false;
            }
            attacking = false;
        }
        //技能
        if (player && skillE)
        {
            // While E's visual is on, an afterimage is spawned every 0.02 s of scaled time with up
            // to about ±0.02 units of jitter, using the Direction child's rotation, and each one
            // is destroyed after 0.1 s.
            if (isotimer <= 0)
            {
                isotimer = setIsoTime;
                Destroy(Instantiate(iso, player.transform.position + new Vector3(Random.Range(-0.020f, 0.021f), Random.Range(-0.020f, 0.021f), 0), player.transform.Find("Direction").transform.rotation), 0.1f);
            }
            else
            {
                isotimer -= Time.deltaTime;
            }
        }
    }


    void FixedUpdate()
    {


    }

    /// <summary>
    /// 移动到某点
    /// </summary>
    /// <param name="who"></param>
    /// <param name="point"></param>
    private void MovementToPoint(GameObject who, Vector3 point)
    {
        // Moves the unit at 2 + 3 × dynamic_movement_speed units per second on the fixed step; for
        // example, speed 1 gives 5 units per second, or 0.1 units per call at a 0.02 s step.
        if (who && !who.GetComponent<Data>().movementStop)
        {
            who.transform.position = Vector3.MoveTowards(who.transform.position, point, Time.fixedDeltaTime * (2 + 3 * who.GetComponent<Data>().abilitys.dynamic_movement_speed));
        }
    }

    /// <summary>
    /// Rotates around z so the object's local up axis points at the target, plus an extra angel in
    /// degrees. Example: a target straight to the right gives atan2(1, 0) = 90°, so the angle is
    /// −450°, the same as −90°, which turns up to face right.
    /// </summary>
    private void TurnTo(GameObject who, Vector3 target, float angel)
    {
        Vector3 rotate = target - who.transform.position;
        // Skips offsets that are exactly zero or only (0, 0, −10), where there is no direction in
        // the plane to face.
        if (rotate != new Vector3(0, 0, -10) && rotate != new Vector3(0, 0, +0))
        {
            who.transform.localEulerAngles = new Vector3(0, 0, -360 + angel - Mathf.Atan2(rotate.x, rotate.y) * Mathf.Rad2Deg);
        }
    }

    public GameObject GetPlayer()
    {
        return player;
    }

    public void UpdateSelectedOfRole()
    {
        // Must run before CreatePlayer for the chosen role's icon to be used.
        selectedRoleName = selectedRoldValue.GetComponent<Text>().text;
    }

    /// <summary>
    /// Hover highlight: any hit on layer 9 first hides the previous Edge. The Edge of a hovered
    /// Player or Soldier is shown only when the hit collider is tagged "inMouse", and a player's
    /// Edge also takes the rotation of its Direction child.
    /// </summary>
    private void ShowMouseEnter()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);//生成以鼠标点击位置为起点向场景内发射的射线
        mousePoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        RaycastHit2D clickedObj = Physics2D.Raycast(new Vector2(mousePoint.x, mousePoint.y), Vector3.back, 100, 1 << 9);
        if (clickedObj.collider != null)
        {
            if (mouseIn)
            {
                mouseIn.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                mouseIn = null;
            }
            if (clickedObj.collider.tag == "inMouse" && (clickedObj.collider.transform.parent.tag == "Player" || clickedObj.collider.transform.parent.tag == "Soldier"))
            {
                mouseIn = clickedObj.collider.transform.parent.Find("Edge").gameObject;
                if (mouseIn)
                {
                    if (clickedObj.collider.transform.parent.tag == "Player")
                    {
                        mouseIn.transform.rotation = clickedObj.transform.Find("Direction").transform.rotation;
                    }
                    mouseIn.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);

                }
            }
        }
        else if (mouseIn)
        {
            mouseIn.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            mouseIn = null;
        }
        Debug.DrawLine(mousePoint, clickedObj.point, Color.green);
    }

    /// <summary>
    /// 消耗n点法力值，不足时返回false
    /// </summary>
    public bool UseSkill(int n)
    {
        // Spends n mana only when the pool holds at least n, then refreshes the power bars.
        // Example: a pool of 25 with n = 30 returns false and is unchanged, while a pool of 30
        // drops to 0 and returns true.
        Data d = player.GetComponent<Data>();
        if (d.abilitys.dynamic_power_pool >= n)
        {
            d.abilitys.dynamic_power_pool -= n;
            PowerBarControl powerBarControl = player.transform.Find("PowerLine").GetComponent<PowerBarControl>();
            powerBarControl.UpdateDisplay();
            powerBarControl.UpdataUIHP(d);
            return true;
        }
        return false;
    }


    /// <summary>
    /// Cooldown timers counted down in Update; a skill can be cast when its timer is 0 or less.
    /// </summary>
    private float qSkillTimer = 0.0f;
    private float wSkillTimer = 0.0f;
    private float eSkillTiemr = 0.0f;
    private float rSkillTiemr = 0.0f;
    private float dSkillTiemr = 0.0f;
    private float fSkillTiemr = 0.0f;
    private float eskillEndTiemr = 0.0f;
    /// <summary>
    /// True during E's active phase, between the first and second presses.
    /// </summary>
    public bool eSkill = false;
    private GameObject eSkillIcon = null;

    /// <summary>
    /// Spawns a soldier with fixed stats and tints it by comparing its banner with the player's, so
    /// the player must already exist. The Edge child is named "Edge" for ShowMouseEnter, the
    /// soldier is added to gameObjectsList, and the caller supplies and advances the ID.
    /// </summary>
    public void CreateSoldier(GameObject precast, string species, string banner, int id, Vector3 position)
    {
        GameObject newSoldier = Instantiate(precast, position, Quaternion.identity);
        Data s = newSoldier.GetComponent<Data>();
        s.species = species;
        s.ID = id;
        s.banner = banner;
        s.abilitys.SetInitialAbilitysValue(700, 0, 0, 0, 40, 0, 0);

        s.armors = 15;
        s.setAttackTime = 2;
        s.GetComponent<Data>().setAttackBeforeTime = 0.5f;
        s.price = 50;
        // Allies get a blue body and health bar with a blue outline; enemies get a reddish body
        // and a red outline.
        if (banner == player.GetComponent<Data>().banner)
        {
            newSoldier.GetComponent<SpriteRenderer>().color = new Color(0, 0.4f, 0.7f, 1);
            newSoldier.transform.Find("HPLine").transform.Find("Up").gameObject.GetComponent<SpriteRenderer>().color = new Color(0.22352941f, 0.5176471f, 0.77254903f, 1);
            GameObject soldierEdge = Instantiate(soldierEdgeBlue, position, Quaternion.identity);
            soldierEdge.transform.SetParent(newSoldier.transform, true);
            soldierEdge.name = "Edge";
        }
        else
        {
            newSoldier.GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.2f, 0, 1);
            GameObject soldierEdge = Instantiate(soldierEdgeRed, position, Quaternion.identity);
            soldierEdge.transform.SetParent(newSoldier.transform, true);
            soldierEdge.name = "Edge";
        }
        gameObjectsList.Add(newSoldier);
    }

    /// <summary>
    /// Spawns a red-banner AI opponent at the cursor, aimed at the player, with fixed stats and the
    /// next ID. Its Edge and a random role icon are parented to it, and it is added to
    /// gameObjectsList.
    /// </summary>
    private GameObject CreateAI()
    {
        Vector3 point = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
        GameObject AI = Instantiate(playerPrecast, point, Quaternion.identity);
        // 写其他属性
        Data da = AI.GetComponent<Data>();
        da.abilitys.SetInitialAbilitysValue(2000, 1, 5, 1, 85, 1, 240);
        da.gold = 0;
        da.armors = 100;
        da.armorsthrough = 0;
        da.price = 500;
        AI.GetComponent<Data>().setAttackBeforeTime = 0.1f;
        AI.GetComponent<Data>().setAttackTime = 1.5f;
        AI.GetComponent<Data>().onAI = true;
        AI.GetComponent<PlayerAI>().SetTargetPlayer(player);
        GameObject AIEdge = Instantiate(edgeRed, Vector3.zero, Quaternion.identity);
        AIEdge.transform.SetParent(AI.transform, false);
        // Lowering the alpha by 1 keeps the outline hidden, for example 1 becomes 0, until
        // ShowMouseEnter sets it back to 1 on hover.
        AIEdge.GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, -1);
        AIEdge.name = "Edge";
        // Random.Range with integers excludes the upper bound, so me is 0 to 5 and one of the six
        // branches always assigns ic.
        int me = Random.Range(0, 6);
        GameObject ic = null;
        if (me == 0)
        {
            ic = swordqueen;
        }
        else if (me == 1)
        {
            ic = blademaster;
        }
        else if (me == 2)
        {
            ic = dles;
        }
        else if (me == 3)
        {
            ic = athey;
        }
        else if (me == 4)
        {
            ic = zhaoxin;
        }
        else if (me == 5)
        {
            ic = geran;
        }
        GameObject aiHead = Instantiate(ic, Vector3.zero, Quaternion.identity);
        aiHead.transform.SetParent(AI.transform, false);
        aiHead.name = "Icon";
        AI.transform.Find("HPLine").transform.Find("Up").gameObject.GetComponent<SpriteRenderer>().color = Color.red;
        AI.GetComponent<Data>().ID = createID;
        createID++;
        AI.GetComponent<Data>().banner = "Red";
        if (!skillCBool)
        {
            TurnTo(AI.transform.Find("Direction").gameObject, player.transform.position, 0);
        }

        gameObjectsList.Add(AI);
        return AI;
    }

    /// <summary>
    /// One-shot: builds the blue-banner player at the spawn point with the chosen role icon, stats,
    /// 500 gold and full mana of 300. It then refreshes every UI panel and registers the player
    /// with the camera. toPoint is reset to the spawn point so the new player does not walk to a
    /// stale destination.
    /// </summary>
    public void CreatePlayer()
    {
        if (createPlayer)
        {
            createPlayer = false;
            GameObject icon;
            if (selectedRoleName == "无双剑姬")
            {
                icon = swordqueen;
            }
            else if (selectedRoleName == "无极剑圣")
            {
                icon = blademaster;
            }
            else if (selectedRoleName == "洛克萨斯之手")
            {
                icon = dles;
            }
            else if (selectedRoleName == "寒冰射手")
            {
                icon = athey;
            }
            else if (selectedRoleName == "德邦总管")
            {
                icon = zhaoxin;
            }
            else
            {
                icon = geran;
            }
            player = Instantiate(playerPrecast, tenPlayerPosition[0].position, Quaternion.identity);
            GameObject dance = Instantiate(danceOfTheBattle, player.transform.position, Quaternion.identity);
            dance.transform.SetParent(player.transform);
            //写其他属性

            Data d = player.GetComponent<Data>();
            d.abilitys.SetInitialAbilitysValue(450, 1, 5, 1, 85, 1, 240);
            d.gold = 500;
            d.level = 1;
            UIManager u = playerUIBar.GetComponent<UIManager>();
            u.UpdateGoldAndKDA(d.gold);
            d.armors = 30;
            d.armorsthrough = 0.5f;
            d.setAttackTime = 1.5f;
            d.price = 300;
            GameObject edge = Instantiate(edgeOnself, Vector3.zero, Quaternion.identity);
            edge.transform.SetParent(player.transform, false);
            edge.GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, -1);
            edge.name = "Edge";
            GameObject head = Instantiate(icon, Vector3.zero, Quaternion.identity);
            head.transform.SetParent(player.transform, false);
            head.name = "Icon";
            player.transform.Find("HPLine").transform.Find("Up").gameObject.GetComponent<SpriteRenderer>().color = Color.green;
            player.GetComponent<Data>().ID = createID;
            createID++;
            player.GetComponent<Data>().banner = "Blue";
            Camera.main.GetComponent<CameraControl>().SetPlayer(player);
            toPoint = player.transform.position;
            gameObjectsList.Add(player);

            // The array follows the layout the Plus key sends: attack power, then armor (30,
            // matching d.armors above), then fixed values.
            float[] f = { 85, 30, 1, 0.5f,0,0,1,500 };
            u.UpdateAbilityValue(f);
            u.UpdatePlayerHP(d);
            d.abilitys.max_power_pool = 300;
            d.abilitys.dynamic_power_pool = d.abilitys.max_power_pool;
            u.UpdatePlayerMP(d);
            u.UpdateLevelUI(d.level);
            // The UI manager reference is stored on the player last, after the UI has been filled
            // from its data.
            d.uIManager = u;
        }
    }

    /// <summary>
    /// Optional Q effect; when it is unset, Q casts without it.
    /// </summary>
    public GameObject qEffect;

    public GameObject skillC;
    /// <summary>
    /// While true, C cannot be recast, and the player's automatic turning toward movement and chase
    /// targets, soldier spawns and new AI units is skipped.
    /// </summary>
    public bool skillCBool = false;
}
