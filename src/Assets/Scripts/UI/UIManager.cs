/*
 * Drives the player HUD: a scoreboard shown while Tab is held, ability and gold texts, store item
 * shading, HP and MP bar widths, the level text, the store toggle and a six-slot inventory with
 * drag and drop. Slot buttons report their index to ButtonDown, MouseIn, MosueOut and ButtonUp. A
 * press copies the item's icon onto iconmoveing, and leaving the start slot makes it follow the
 * mouse. Release swaps the item data between the start and end slots, rebuilds the slot icons from
 * that data and reparents cooling icons to the slot holding their item id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject playerrecordBar;
    public List<GameObject> abilityValues;
    public List<GameObject> skills;
    public List<GameObject> items;
    public List<GameObject> itemsIcon;
    public List<GameObject> bufficons = new List<GameObject>();
    public List<GameObject> coolingIcons = new List<GameObject>();
    public GameObject itemsIconX;
    public List<GameObject> sixText;
    public GameObject levelText;

    /// <summary>
    /// One entry per slot for the icon clone shown there, or null; Start fills it with six nulls.
    /// </summary>
    public List<GameObject> itemButtonPool;

    /// <summary>
    /// Eight values, so abilityValues needs at least eight texts.
    /// </summary>
    private float[] abilityValue;
    
    public GameObject goldText;

    public GameObject baseWidth;
    public GameObject playersHP;
    public GameObject playersMP;
    public GameObject playerHPText;
    /// <summary>
    /// Bar pixels per stat point, shared by the HP and MP updates, so each sets it before use.
    /// </summary>
    private float ratioWidth;

    /// <summary>
    /// Slot where the current drag began.
    /// </summary>
    private int gridStart;
    /// <summary>
    /// Slot the pointer was last over; MosueOut resets it to gridStart, so releasing outside every
    /// slot drops the item back where it started.
    /// </summary>
    private int gridEnd;
    /// <summary>
    /// True once a drag leaves its start slot; from then on the icon follows the mouse each frame.
    /// </summary>
    private bool dragbool;
    public GameObject iconmoveing;
    /// <summary>
    /// True between a press that picked up an item and the release that applies it.
    /// </summary>
    private bool geticonmoveing;


    public GameObject storeBar;


    public GameObject bufficon1;
    public GameObject bufficon2;

    /// <summary>
    /// Tracks whether storeBar is shown; OpenStore flips both together.
    /// </summary>
    public bool storeBool;

    public GameObject soundManager;
    // Start is called before the first frame update
    void Start()
    {
        abilityValue = new float[8];
        UpdateAbilityValue(abilityValue);
        itemButtonPool = new List<GameObject>() { null, null, null, null, null, null };

    }

  
    [System.Obsolete]
    void Update()
    {
        // Checking the current state first writes active only when it needs to change.
        if (Input.GetKey(KeyCode.Tab))
        {

            if (!playerrecordBar.active)
            {
                playerrecordBar.active = true;
            }
        }
        else
        {
            if (playerrecordBar.active)
            {
                playerrecordBar.active = false;
            }
        }

        if(dragbool && iconmoveing != null)
        {
            iconmoveing.transform.position = Input.mousePosition;
        }
    }
    public void UpdateAbilityValue(float[] value)
    {
        //player abilitys
        for (int n = 0; n < value.Length; n++)
        {
            if (System.Math.Abs(value[n]) >= 0)
            {
                abilityValues[n].GetComponent<Text>().text = value[n].ToString();
            }
        }
    }

    public void UpdateGoldAndKDA(int gold)
    {
        goldText.GetComponent<Text>().text = gold.ToString();

        // Only the first active filter, checked in the order all, ap, ar, ma, py, is refreshed
        // with the new gold.
        if (storeBar.GetComponent<DragImage>().isshowall)
        {
            storeBar.GetComponent<DragImage>().UpdateItemBlackOrWhite("all", gold);
            return;
        }

        if (storeBar.GetComponent<DragImage>().isshowap)
        {
            storeBar.GetComponent<DragImage>().UpdateItemBlackOrWhite("ap", gold);
            return;
        }
        if (storeBar.GetComponent<DragImage>().isshowar)
        {
            storeBar.GetComponent<DragImage>().UpdateItemBlackOrWhite("ar", gold);
            return;
        }
        if (storeBar.GetComponent<DragImage>().isshowma)
        {
            storeBar.GetComponent<DragImage>().UpdateItemBlackOrWhite("ma", gold);
            return;
        }
        if (storeBar.GetComponent<DragImage>().isshowpy)
        {
            storeBar.GetComponent<DragImage>().UpdateItemBlackOrWhite("py", gold);
            return;
        }

    }

    /// <summary>
    /// Rebuilds every slot from the item data. Old clones are destroyed first. Each non-null item
    /// with number above zero gets a clone of itemsIcon[id] parented and scaled to its slot, or
    /// itemsIcon[0] for an id outside the list, and stackable items also show their count.
    /// </summary>
    public void UpdateItems(JsonDatas items)
    {
        if (itemButtonPool.Count != 0)
        {
            for (int n = 0; n < itemButtonPool.Count; n++)
            {
                Destroy(itemButtonPool[n], 0);
            }
        }


        if (items.item == null)
        {
            // With no item list, the old icons are gone and no count text is changed.
            return;
        }
        // Assumes no more entries than slots, since sixText, this.items and itemButtonPool are
        // indexed by n.
        for (int n = 0; n < items.item.Count; n++)
        {
            // Count text is hidden first and shown again only for a stackable item that gets an
            // icon.
            sixText[n].SetActive(false);

            if (items.item[n] == null)
                continue;

            if (items.item[n].number <= 0)
                continue;

            if (itemsIcon.Count > items.item[n].id && items.item[n].id >= 0)
            {
                GameObject clones = Instantiate(itemsIcon[items.item[n].id], this.items[n].transform.position, Quaternion.identity);
                
                itemButtonPool[n] = clones;

                clones.transform.SetParent(this.items[n].transform);


                clones.transform.localScale = this.items[n].transform.localScale;

                if (items.item[n].superposition)
                {
                    sixText[n].GetComponent<Text>().text = items.item[n].number.ToString();
                    sixText[n].SetActive(true);
                }
            }
            else
            {
                GameObject clones = Instantiate(itemsIcon[0], this.items[n].transform.position, Quaternion.identity);
                itemButtonPool[n] = clones;
                clones.transform.SetParent(this.items[n].transform);

                clones.transform.localScale = this.items[n].transform.localScale;


                if (items.item[n].superposition)
                {
                    sixText[n].GetComponent<Text>().text = items.item[n].number.ToString();
                    sixText[n].SetActive(true);
                }
            }

        }

    }

    public void SetRaito(float n)
    {
        // Zero or negative maxima leave the previous ratio in place.
        if (n > 0)
        {
            // Example: base width 200 and maximum 500 give 0.4, so 250 HP draws a bar 100 wide.
            ratioWidth = baseWidth.GetComponent<RectTransform>().rect.width / n;

        }
    }

    public float NewWidth(float n)
    {
        return n * ratioWidth;
    }

    public void UpdatePlayerHP(Data playerdata)
    {
        SetRaito(playerdata.abilitys.max_vitality);

        RectTransform rectran = playersHP.GetComponent<RectTransform>();

        float h = playersHP.GetComponent<RectTransform>().rect.height;



        rectran.sizeDelta = new Vector2(NewWidth(playerdata.abilitys.dynamic_vitality), h);
        // Casts truncate toward zero: 99.7 of 500 shows as 99 / 500.
        playerHPText.GetComponent<Text>().text = ((int)playerdata.abilitys.dynamic_vitality).ToString() + " / " + ((int)playerdata.abilitys.max_vitality).ToString();
    }

    public void UpdatePlayerMP(Data playerdata)
    {
        SetRaito(playerdata.abilitys.max_power_pool);

        RectTransform rectran = playersMP.GetComponent<RectTransform>();

        float h = playersMP.GetComponent<RectTransform>().rect.height;



        rectran.sizeDelta = new Vector2(NewWidth(playerdata.abilitys.dynamic_power_pool), h);
    
    }

    /// <summary>
    /// Acts only on a left press this frame over a slot holding an item with number above zero. It
    /// hides that slot's clone, shows iconmoveing over the slot with the same sprite and records
    /// the slot as gridStart. It also moves cooling icons with the same item id under iconmoveing
    /// so they travel with it.
    /// </summary>
    public void ButtonDown(int n)
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {

            Data playerData = Camera.main.GetComponent<CameraControl>().playerData;

            if (playerData != null && playerData.items.item != null)
            {



                if (playerData.items.item.Count > n && playerData.items.item[n] != null && playerData.items.item[n].number > 0)
                {
                    if (itemsIcon.Count > playerData.items.item[n].id &&playerData.items.item[n].id>=0)
                    {
                        iconmoveing.GetComponent<Image>().sprite = itemsIcon[playerData.items.item[n].id].GetComponent<Image>().sprite;
                    }
                    else
                    {
                        iconmoveing.GetComponent<Image>().sprite = itemsIcon[0].GetComponent<Image>().sprite;
                    }
                    iconmoveing.transform.position = items[n].transform.position;
                    iconmoveing.SetActive(true);
                    itemButtonPool[n].SetActive(false);
                    gridStart = n;
                    geticonmoveing = true;

                    if (coolingIcons.Count != 0)
                    {
                        for (int g = 0; g < coolingIcons.Count; g++)
                        {
                            if (coolingIcons[g] != null&&coolingIcons[g].GetComponent<CoolingIcon>().id == playerData.items.item[n].id)
                            {
                                coolingIcons[g].transform.SetParent(iconmoveing.transform);
                            }
                        }
                    }



                }
            }
        }

    }

    /// <summary>
    /// Hides the drag icon and applies the move from gridStart to gridEnd.
    /// </summary>
    public void ButtonUp(int n)
    {
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            iconmoveing.SetActive(false);
            dragbool = false;
            SwapPlaces(gridStart, gridEnd);

        }

    }

    public void MouseIn(int n)
    {
        gridEnd = n;
    }

    public void MosueOut(int n)
    {
        // Leaving the start slot after a press starts mouse following.
        if (!dragbool&& gridStart == n&&geticonmoveing)
        {
            dragbool = true;
        }
        gridEnd = gridStart;
    }

    /// <summary>
    /// When an item was picked up, releasing on the same slot just shows its icon again. A target
    /// inside the list takes the start item, and the old target item, if any, goes back to the
    /// start. A target past the end first pads the list with nulls. Changed data is redrawn here
    /// and in the store's item grid.
    /// </summary>
    public void SwapPlaces(int start, int end)
    {
        Data playerData = Camera.main.GetComponent<CameraControl>().playerData;

        if (geticonmoveing)
        {
            // Cleared first, so a second release cannot repeat the move.
            geticonmoveing = false;
            if (start == end)
            {
                iconmoveing.transform.position = this.items[start].transform.position;
                if (itemButtonPool.Count > start && itemButtonPool[start] != null)
                {
                    itemButtonPool[end].SetActive(true);
                }
            }
            else if (playerData != null && playerData.items.item != null)
            {
                if (playerData.items.item.Count > end)
                {
                    if (playerData.items.item[end] == null)
                    {
                        playerData.items.item[end] = playerData.items.item[start];
                        playerData.items.item[start] = null;
                        UpdateItems(playerData.items);
                        storeBar.GetComponent<DragImage>().UpDateItemGrid();

                    }
                    else
                    {

                        JsonData JSTemp = playerData.items.item[end];
                        playerData.items.item[end] = playerData.items.item[start];
                        playerData.items.item[start] = JSTemp;
                        UpdateItems(playerData.items);
                        storeBar.GetComponent<DragImage>().UpDateItemGrid();
                    }
                }
                else
                {
                    // Example: 3 entries and end 5 give ax = 5 + 1 - 3 = 3 nulls, making index 5
                    // the new last entry.
                    int ax = end + 1 - playerData.items.item.Count;
                    for (int n = 0; n < ax; n++)
                    {
                        playerData.items.item.Add(null);
                    }
                    playerData.items.item[end] = playerData.items.item[start];
                    playerData.items.item[start] = null;

                    UpdateItems(playerData.items);
                    storeBar.GetComponent<DragImage>().UpDateItemGrid();
                }
            }
            
        }
        // Runs on every release: each cooling icon is moved under the slot whose item id matches,
        // taking its position and scale; if two slots share an id, the later slot keeps it.
        if (playerData && playerData.items.item != null)
        {
            for (int n = 0; n < playerData.items.item.Count; n++)
            {
                for (int i = 0; i < coolingIcons.Count; i++)
                {
                    if (coolingIcons[i] != null)
                    {
                        if (playerData.items.item[n] != null)
                        {
                            if (coolingIcons[i].GetComponent<CoolingIcon>().id == playerData.items.item[n].id)
                            {
                                coolingIcons[i].transform.SetParent(this.transform);
                                coolingIcons[i].transform.SetParent(items[n].transform);
                                coolingIcons[i].transform.position = items[n].transform.position;
                                coolingIcons[i].transform.localScale = items[n].transform.localScale;
                            }
                        }
                    }
                }
            }
        }

    }

    public void UpdateLevelUI(int n)
    {
        levelText.GetComponent<Text>().text = n.ToString();
    }

    /// <summary>
    /// Sets gold to 99999, refreshes the gold text and store shading, and moves the player object
    /// to layer 0.
    /// </summary>
    public void ToGodMode()
    {
        Data playerData = Camera.main.GetComponent<CameraControl>().playerData;

        if (playerData)
        {
            playerData.gold = 99999;
            UpdateGoldAndKDA(playerData.gold);
            if (playerData)
            {
                playerData.gameObject.layer = 0;
            }
        }

    }

    /// <summary>
    /// Plays UI clip 1 when closing and clip 2 when opening.
    /// </summary>
    public void OpenStore()
    {
        if (storeBool)
        {
            storeBar.SetActive(false);
            storeBool = false;

            soundManager.GetComponent<SoundManager>().PlayAudio(1);
        }
        else
        {
            storeBar.SetActive(true);
            storeBool = true;

            soundManager.GetComponent<SoundManager>().PlayAudio(2);
        }
        
    }
}
