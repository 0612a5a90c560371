/*
 * Runs an in-game item shop panel. It loads the item catalog, sorts items into attack,
 * attack-speed and magic lists by ability code, and builds a priced icon grid for each tab the
 * first time that tab is shown. Selecting an item prices it as its catalog price minus the owned
 * components that the recursive CanBuy3 finds, shows or hides the buy button, and draws a
 * nine-slot recipe tree for craftable items. Buy and Sell change the player's Data inventory, gold
 * and stats, then refresh the owned slots, cooldown icons and the grey or white affordability tint
 * of the visible view. The isshow* flags record which view is visible so those refreshes recolor
 * the right grid; the panel can also be dragged with the mouse and closed with Escape.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class DragImage : MonoBehaviour
{
    /// <summary>
    /// Set by OnDown and cleared by OnUp. Update moves the panel only while this is true and the
    /// left mouse button is also held.
    /// </summary>
    bool onDown;//拖拽开关
    Vector3 startPos;
    Vector3 startMou;
    /// <summary>
    /// Offset from the panel's position to the mouse at press time, with z forced to zero. Update
    /// subtracts it from the mouse position so the grab point stays under the cursor.
    /// </summary>
    Vector3 direction;

    /// <summary>
    /// Full item catalog, loaded in Start. Throughout the class an item id is also used as its
    /// index into items.item (items.item[need[j]], items.item[number],
    /// items.item[items.item[i].id]), so catalog order has to match ids.
    /// </summary>
    public JsonDatas items = new JsonDatas();
    public GameObject itemPos;
    public GameObject itemPos2;
    
    /// <summary>
    /// Spacing in local units between neighbouring cells, used both across a row and down to the
    /// next row in CreateGrid.
    /// </summary>
    float itmedistance = 98.6f;//物体间距离
    public GameObject itembar;//物体棒
    public GameObject itemtext;//物体文本
    /// <summary>
    /// Sprite sources indexed by item id. Index 0 is the fallback in CreateGrid, FindChilds and
    /// ShowPyramid whenever an id falls outside the list.
    /// </summary>
    public List<GameObject> icons = new List<GameObject>();//物体图标
    public GameObject iconsX;//错误图标

    public List<GameObject> selectedicons = new List<GameObject>();//选中左侧图标
    public GameObject gridButtons;//物体网眼
    public GameObject selectednode;//选中节点
    public GameObject mosueEnterDescribes;//鼠标碰撞描述
    public GameObject medText;//描述文本
    
    /// <summary>
    /// When the catalog's first item has id 0, index 0 of allGrid and allText holds null, so
    /// allGrid[i] and allText[i] line up with items.item[i]. The All branch of
    /// UpdateItemBlackOrWhite relies on this and starts at 1.
    /// </summary>
    public List<GameObject> allGrid = new List<GameObject>();//全部网格
    List<GameObject> allText = new List<GameObject>(); //全部文本
    /// <summary>
    /// The category grids and their texts are filled in the same order as jdAPItem, jdARItem and
    /// jdMAItem, so index i of a grid matches index i of its item list.
    /// </summary>
    public List<GameObject> apGrid = new List<GameObject>();//攻击力装备网格
    public List<GameObject> arGrid = new List<GameObject>();//攻速装备网格
    public List<GameObject> maGrid = new List<GameObject>();//魔法装备网格
    List<GameObject> apText = new List<GameObject>();//攻击力装备文本
    List<GameObject> arText = new List<GameObject>();//攻速装备文本
    List<GameObject> maText = new List<GameObject>();//魔法装备文本
    
    /// <summary>
    /// Cell and price text for each of the nine recipe-tree slots: 0 is the root, 1 to 3 the first
    /// layer, 4 to 8 the second. Entries keep their references after ClosePyramid destroys the
    /// objects; the py recolor skips them because syntheticValue is zeroed and destroyed Unity
    /// objects compare equal to null.
    /// </summary>
    List<GameObject> pyGrid = new List<GameObject>() {null, null, null, null, null, null, null, null, null, };
    List<GameObject> pyText = new List<GameObject>() {null, null, null, null, null, null, null, null, null, };
    
    List<GameObject> syntheticGrid = new List<GameObject>();//合成网格
    List<GameObject> syntheticText = new List<GameObject>();//合成网格文本
    
    /// <summary>
    /// Category lists built in Start from ability codes. They hold references to the same JsonData
    /// objects as items, not copies.
    /// </summary>
    JsonDatas jdAPItem = new JsonDatas();//攻击力装备
    List<GameObject> goAPGrid = new List<GameObject>();//攻击力装备网格

    JsonDatas jdARItem = new JsonDatas();//攻速装备
    List<GameObject> goARGrid = new List<GameObject>();//攻速装备网格

    JsonDatas jdMAItem = new JsonDatas();//魔法装备
    List<GameObject> goMAGrid = new List<GameObject>();//魔法装备网格

    JsonData jdPyramid = new JsonData();//金字塔

    /// <summary>
    /// Tab containers indexed by category: 0 All, 1 attack, 2 attack speed, 3 magic. CreateGrid
    /// parents each category's cells under the matching entry, and each Show method activates only
    /// its own index.
    /// </summary>
    public List<GameObject> itemClassBar;//装备分类栏
    /// <summary>
    /// Stack-count labels for the owned-item slots, indexed like the player's inventory list.
    /// </summary>
    public List<GameObject> sixText;//装备数量
    public List<GameObject> haveItemsGrid = new List<GameObject>();//已拥有装备网格
    public GameObject buyButton;//购买按钮
    /// <summary>
    /// Catalog index of the item Buy will purchase. It is set by Selecteding and
    /// SelectedSynthesisGrid.
    /// </summary>
    public int selectedID;//选中物体ID
    /// <summary>
    /// Inventory slot index set by selectedHaveID and read by Sell.
    /// </summary>
    public int selectedHave;//已拥有的装备ID
    /// <summary>
    /// Grid-built flags: each tab's cells are instantiated only the first time the tab is shown and
    /// are reused afterwards.
    /// </summary>
    bool boolAll;//是否已展示全部
    bool boolAP;//是否已展示攻击装备
    bool boolAR;//是否已展示攻速装备
    bool boolMP;//是否已展示魔法装备
    /// <summary>
    /// View flags. Each Show method and ShowPyramid sets one of these true and the rest false; Buy
    /// and Sell read them to decide which view to recolor.
    /// </summary>
    public bool isshowall;
    public bool isshowap;
    public bool isshowar;
    public bool isshowma;
    public bool isshowpy;

    public GameObject playerUI;
    public GameObject toColorGrid;
    public GameObject htoColorGrid;
    /// <summary>
    /// Recipe-tree slot anchors. Its length is expected to match syntheticValue's nine entries,
    /// because ShowPyramid indexes both in the same loop. Slot 0 stays active, and the other slots
    /// are shown only while they hold a component.
    /// </summary>
    public GameObject[] pyramid;
    JsonDatas jdPItem = new JsonDatas();//金字塔
    /// <summary>
    /// Next free position in the current layer's gridpos. It is reset to 0 at the start of each
    /// FindChilds layer.
    /// </summary>
    int gridCounts;//网格计数
    /// <summary>
    /// Every icon and text created for the recipe tree, so ClosePyramid can destroy them all.
    /// </summary>
    List<GameObject> closePyram = new List<GameObject>();//需要关闭的物体
    
    /// <summary>
    /// Item id shown in each recipe slot. Zero marks an empty slot, which is why hover, select and
    /// recolor ignore zero entries. ClosePyramid replaces it with a fresh zero array.
    /// </summary>
    int[] syntheticValue = new int[9];
    //金字塔对应位置值

    void Start()
    {
        // Loads the catalog. ShowAllItem and the categorization below run only if the catalog and
        // its item list are present.
        items = GameDataIO.ReadJson();
        if (itemClassBar[0] != null)
        {
            itemClassBar[0].SetActive(true);
        }
        if (items != null && items.item != null)
        {
            // Builds and shows the All tab first. isshowall is still false at this point, so the
            // guard in ShowAllItem passes.
            ShowAllItem();
            // Sorts items into category lists by ability code: 1 goes to attack, 5 to magic and 14
            // to attack speed. An item with several matching codes lands in several lists, and an
            // item that lists the same code twice is added to that list twice.
            for (int i = 0; i < items.item.Count; i++)
            {
                List<int> ability = items.item[i].ability;
                if (ability != null && ability.Count > 0)
                {
                    for (int j = 0; j < ability.Count; j++)
                    {
                        switch (ability[j])
                        {
                            case 1:
                                jdAPItem.item.Add(items.item[i]);
                                break;
                            case 5:
                                jdMAItem.item.Add(items.item[i]);
                                break;
                            case 14: // 爆头（暴击）装备列入攻速栏
                                jdARItem.item.Add(items.item[i]);
                                break;
                            default:break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs each frame: handles closing with Escape and the drag movement.
    /// </summary>
    void Update()
    {
        // Escape hides the whole shop panel, plays sound 1, hides the hover description and
        // empties its text, and clears UIManager.storeBool.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameObject.SetActive(false);
            Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(1);
            mosueEnterDescribes.SetActive(false);
            medText.GetComponent<Text>().text = "";
            playerUI.GetComponent<UIManager>().storeBool = false;
        }

        // 拖拽
        if (onDown == true && Input.GetKey(KeyCode.Mouse0))
        { // 场景内物体跟随鼠标移动
            // Example: grabbed with the mouse at (500,300) and the panel at (400,250) gives
            // direction (100,50,0). Moving the mouse to (520,310) puts the panel at (420,260,0).
            // Both vectors have z 0, so the result's z is always 0.
            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            gameObject.transform.position = mousePos - direction;
        }
    }

    /// <summary>
    /// Called on pointer press. Records the grab offset that Update uses while the button stays
    /// down.
    /// </summary>
    public void OnDown()
    {
        onDown = true;
        startMou = Input.mousePosition;
        startPos = gameObject.transform.position;
        direction = startMou - startPos;
        // Adding minus z zeroes the offset's z component, leaving only the x and y difference.
        direction = direction + new Vector3(0, 0, -direction.z);
    }

    /// <summary>
    /// Called on pointer release. Stops the drag following in Update.
    /// </summary>
    public void OnUp()
    {
        onDown = false;
    }

    /// <summary>
    /// Instantiates one bar, one price text and one clickable cell for each item in jsondatas,
    /// under itemClassBar[ints], laid out six per row from itemPos. Each cell and text is recorded
    /// in the lists for tab ints (0 All, 1 attack, 2 attack speed, 3 magic). Each cell's
    /// StoreItemButton receives the item id and this shop as master, and its sprite comes from
    /// icons by id. Call it at most once per tab; the Show methods guard this with the bool* flags.
    /// </summary>
    void CreateGrid(JsonDatas jsondatas, int ints)
    {
        if (jsondatas != null)//数据
        {
            if (jsondatas.item!=null)
            {
                if (jsondatas.item.Count != 0)
                {
                    int perLineNum = 0;//一行几个
                    int perLineIni = 0;//完整行数
                    int perLineRes = 0;//零散列数
                    int allItemNum = jsondatas.item.Count;//所有装备数量
                    int nullNum = jsondatas.item.Count - 1;//空装备
                    int dataNum = 0;//数据
                    //过滤空装备
                    if (jsondatas.item[0].id == 0 && ints == 0)
                    {
                        // When building the All tab and the first catalog entry has id 0, that
                        // entry gets no cell. A null placeholder is added instead so that list
                        // indices match catalog indices.
                        dataNum = 1;
                        allGrid.Add(null);
                        allText.Add(null);
                    }
                    // For a non-empty list, as guaranteed above, the layout is six cells per row,
                    // with as many rows allowed as there are items. The dataNum check stops
                    // creation once every item is placed, so surplus rows only step y down.
                    if (allItemNum == 0)
                    {
                        if (nullNum != 0)
                        {
                            perLineRes = nullNum;
                        }
                    }
                    else
                    {
                        perLineNum = 6;
                        perLineIni = allItemNum;
                        perLineRes = nullNum;
                    }
                    // Offsets from itemPos: x grows by itmedistance per cell and resets each row,
                    // and y drops by itmedistance per row. Example with the id-0 entry skipped:
                    // items 1 to 6 fill the first row, and item 7 starts the second row at (0,
                    // -98.6), with its price text 39 units lower at (0, -137.6).
                    float posXValue = 0;//x轴参数
                    float posYValue = 0;//y轴参数
                    for (int h = 0; h < perLineIni; h++)//完整行
                    {
                        for (int w = 0; w < perLineNum; w++)
                        {
                            // Stops creating cells once every item has one; later iterations do
                            // nothing.
                            if (dataNum < jsondatas.item.Count)
                            {
                                //创建棒
                                GameObject goStoreItembar = Instantiate(itembar, gameObject.transform.position,
                                    Quaternion.identity);
                                goStoreItembar.transform.SetParent(itemClassBar[ints].transform);
                                goStoreItembar.transform.localPosition = itemPos.transform.localPosition +
                                                                         new Vector3(posXValue, posYValue, 0);
                                goStoreItembar.transform.localScale = itemPos.transform.localScale;
                                //创建价格文本
                                GameObject goStoreItemText = Instantiate(itemtext, gameObject.transform.position,
                                    Quaternion.identity);
                                goStoreItemText.transform.SetParent(itemClassBar[ints].transform);
                                goStoreItemText.transform.localPosition = itemPos.transform.localPosition +
                                                                          new Vector3(posXValue,
                                                                              posYValue - 39, 0);
                                goStoreItemText.transform.localScale = itemPos.transform.localScale;
                                // Shows the catalog price. UpdateItemBlackOrWhite later overwrites
                                // it with the price after owned components are subtracted.
                                goStoreItemText.GetComponent<Text>().text = jsondatas.item[dataNum].price.ToString();
                                //ID
                                int id = jsondatas.item[dataNum].id;
                                //创建网格
                                GameObject goGrids = Instantiate(gridButtons, gameObject.transform.position,
                                    Quaternion.identity);
                                //添加父集
                                goGrids.transform.SetParent(itemClassBar[ints].transform);
                                goGrids.transform.localPosition = itemPos.transform.localPosition +
                                                                  new Vector3(posXValue, posYValue, 0);
                                goGrids.transform.localScale = itemPos.transform.localScale;
                                goGrids.GetComponent<StoreItemButton>().id = jsondatas.item[dataNum].id;
                                goGrids.GetComponent<StoreItemButton>().master = this;
                                // Ids outside the icons list fall back to the sprite at index 0.
                                if (icons.Count > id && id >= 0)
                                {
                                    goGrids.GetComponent<Image>().sprite = icons[id].GetComponent<Image>().sprite;
                                }
                                else
                                {
                                    goGrids.GetComponent<Image>().sprite = icons[0].GetComponent<Image>().sprite;
                                }

                                // Registers the cell and its text with the tab's lists in creation
                                // order, which keeps them aligned with the category item list.
                                if (ints == 0)
                                {
                                    allGrid.Add(goGrids);
                                    allText.Add(goStoreItemText);
                                }
                                else if (ints == 1)
                                {
                                    apGrid.Add(goGrids);
                                    apText.Add(goStoreItemText);
                                }
                                else if (ints == 2)
                                {
                                    arGrid.Add(goGrids);
                                    arText.Add(goStoreItemText);
                                }
                                else if (ints == 3)
                                {
                                    maGrid.Add(goGrids);
                                    maText.Add(goStoreItemText);
                                }

                                //移动网格
                                posXValue += itmedistance;
                                dataNum++;
                            }
                        }

                        // End of a row: return to the left edge and move one spacing down.
                        posXValue = 0;
                        posYValue = posYValue - itmedistance;
                    }

                    // Places any items the full-row loop left without a cell, continuing from the
                    // current offsets and building each cell the same way as above.
                    if (perLineRes != 0)
                    {
                        for (int l = 0; l < perLineRes; l++)//零散列
                        {
                            if (dataNum < jsondatas.item.Count)
                            {
                                //创建棒
                                GameObject goStoreItembar = Instantiate(itembar, gameObject.transform.position,
                                    Quaternion.identity);
                                goStoreItembar.transform.SetParent(itemClassBar[ints].transform);
                                goStoreItembar.transform.localPosition = itemPos.transform.localPosition +
                                                                         new Vector3(posXValue, posYValue, 0);
                                goStoreItembar.transform.localScale = itemPos.transform.localScale;
                                //创建价格文本
                                GameObject goStoreItemText = Instantiate(itemtext, gameObject.transform.position,
                                    Quaternion.identity);
                                goStoreItemText.transform.SetParent(itemClassBar[ints].transform);
                                goStoreItemText.transform.localPosition = itemPos.transform.localPosition +
                                                                          new Vector3(posXValue,
                                                                              posYValue - 39, 0);
                                goStoreItemText.transform.localScale = itemPos.transform.localScale;
                                goStoreItemText.GetComponent<Text>().text = jsondatas.item[dataNum].price.ToString();
                                //ID
                                int id = jsondatas.item[dataNum].id;
                                //按键
                                GameObject goGrids = Instantiate(gridButtons, gameObject.transform.position,
                                    Quaternion.identity);
                                //添加父集
                                goGrids.transform.SetParent(itemClassBar[ints].transform);
                                goGrids.transform.localPosition = itemPos.transform.localPosition +
                                                                  new Vector3(posXValue, posYValue, 0);
                                goGrids.transform.localScale = itemPos.transform.localScale;
                                goGrids.GetComponent<StoreItemButton>().id = jsondatas.item[dataNum].id;
                                goGrids.GetComponent<StoreItemButton>().master = this;
                                if (icons.Count > id && id >= 0)
                                {
                                    goGrids.GetComponent<Image>().sprite = icons[id].GetComponent<Image>().sprite;
                                }
                                else
                                {
                                    goGrids.GetComponent<Image>().sprite = icons[0].GetComponent<Image>().sprite;
                                }

                                if (ints == 0)
                                {
                                    allGrid.Add(goGrids);
                                    allText.Add(goStoreItemText);
                                }
                                else if (ints == 1)
                                {
                                    apGrid.Add(goGrids);
                                    apText.Add(goStoreItemText);
                                }
                                else if (ints == 2)
                                {
                                    arGrid.Add(goGrids);
                                    arText.Add(goStoreItemText);
                                }
                                else if (ints == 3)
                                {
                                    maGrid.Add(goGrids);
                                    maText.Add(goStoreItemText);
                                }

                                //移动网格
                                posXValue += itmedistance;
                                dataNum++;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Switches to the All tab unless it is already shown. The steps are: hide the buy button and
    /// selection highlight, tear down any recipe tree, build the grid on first use, recolor by
    /// affordability, activate only container 0, update the view flags and play sound 2.
    /// </summary>
    public void ShowAllItem()
    {
        if (!isshowall)
        {
            buyButton.SetActive(false);
            toColorGrid.SetActive(false);
            // ClosePyramid runs on every tab switch. It destroys the recipe tree and zeroes
            // syntheticValue, so tree hover and select stop responding.
            ClosePyramid();
            if (!boolAll)
            {
                CreateGrid(items,0);
                boolAll = true;
            }
            // Recoloring runs only for a player whose Data.ID is 0. Other ids leave the tab's
            // colors as they were.
            Data data = Camera.main.GetComponent<CameraControl>().playerData;
            if (data)
            {
                if (data.ID == 0)
                {
                    int gold = data.gold;
                    UpdateItemBlackOrWhite("All", gold);
                }
            }
            
            //更新装备分类栏
            for (int i = 0; i < itemClassBar.Count; i++)
            {
                if (i != 0)
                {
                    itemClassBar[i].SetActive(false);
                }
                else
                {
                    itemClassBar[i].SetActive(true);
                }
            }
            isshowall = true;
            isshowap = false;
            isshowar = false;
            isshowma = false;
            isshowpy = false;
            Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(2);
        }
        
    }
    /// <summary>
    /// 物体
    /// </summary>
    public void ShowAttackPowerItem()
    {
        // Same sequence as ShowAllItem for the attack tab, using jdAPItem, container 1 and the AP
        // recolor.
        if (!isshowap)
        {
            buyButton.SetActive(false);
            toColorGrid.SetActive(false);
            ClosePyramid();
            if (!boolAP)
            {
                CreateGrid(jdAPItem,1);
                boolAP = true;
            }
            
            Data data = Camera.main.GetComponent<CameraControl>().playerData;
            if (data)
            {
                if (data.ID == 0)
                {
                    int gold = data.gold;
                    UpdateItemBlackOrWhite("AP", gold);
                }
            }
            //更新装备分类栏
            for (int i = 0; i < itemClassBar.Count; i++)
            {
                if (i != 1)
                {
                    itemClassBar[i].SetActive(false);
                }
                else
                {
                    itemClassBar[i].SetActive(true);
                }
            }

            isshowall = false;
            isshowap = true;
            isshowar = false;
            isshowma = false;
            isshowpy = false;
            Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(2);
        }
    }
    /// <summary>
    /// 物体
    /// </summary>
    public void ShowAttackRateItem()
    {
        // Same sequence as ShowAllItem for the attack-speed tab, using jdARItem, container 2 and
        // the AR recolor.
        if (!isshowar)
        {
            buyButton.SetActive(false);
            toColorGrid.SetActive(false);
            ClosePyramid();
            if (!boolAR)
            {
                CreateGrid(jdARItem,2);
                boolAR = true;
            }
            
            Data data = Camera.main.GetComponent<CameraControl>().playerData;
            if (data)
            {
                if (data.ID == 0)
                {
                    int gold = data.gold;
                    UpdateItemBlackOrWhite("AR", gold);
                }
            }
            //更新装备分类栏
            for (int i = 0; i < itemClassBar.Count; i++)
            {
                if (i != 2)
                {
                    itemClassBar[i].SetActive(false);
                }
                else
                {
                    itemClassBar[i].SetActive(true);
                }
            }

            isshowall = false;
            isshowap = false;
            isshowar = true;
            isshowma = false;
            isshowpy = false;
            Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(2);
        }
    }
    /// <summary>
    /// 物体
    /// </summary>
    public void ShowMagicAttackItem()
    {
        // Same sequence as ShowAllItem for the magic tab, using jdMAItem, container 3 and the MA
        // recolor.
        if (!isshowma)
        {
            buyButton.SetActive(false);
            toColorGrid.SetActive(false);
            ClosePyramid();
            if (!boolMP)
            {
                CreateGrid(jdMAItem,3);
                boolMP = true;
            }
            
            Data data = Camera.main.GetComponent<CameraControl>().playerData;
            if (data)
            {
                if (data.ID == 0)
                {
                    int gold = data.gold;
                    UpdateItemBlackOrWhite("MA", gold);
                }
            }
            //更新装备分类栏
            for (int i = 0; i < itemClassBar.Count; i++)
            {
                if (i != 3)
                {
                    itemClassBar[i].SetActive(false);
                }
                else
                {
                    itemClassBar[i].SetActive(true);
                }
            }

            isshowall = false;
            isshowap = false;
            isshowar = false;
            isshowma = true;
            isshowpy = false;
            Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(2);
        }
    }

    /// <summary>
    /// Draws one layer of the recipe tree and then recurses into the next. n holds the catalog
    /// indices of this layer's items; layer 1 maps them to slots 1 to 3, and layer 2 to slots 4 to
    /// 8, by count. Each placed item writes its id to syntheticValue and its objects to pyGrid,
    /// pyText and closePyram. The needs of every craftable item in the layer are gathered into one
    /// list for the next call, and recursion ends when no item in a layer is craftable.
    /// </summary>
    public void FindChilds(List<int> n,int[] gridpos,int layer)
    {
        if (n.Count > 0)
        {
            // Example: a root needing two parts places them in slots 1 and 3. If those two parts
            // need three items between them, the second layer uses slots 5, 6 and 7.
            if (layer == 1)
            {
                if (n.Count == 1)
                {
                    gridpos = new int[] {2};
                }
                else if (n.Count == 2)
                {
                    gridpos = new int[] {1, 3};
                }
                else if (n.Count == 3)
                {
                    gridpos = new int[] {1,2,3};
                }
            }
            else if (layer == 2)
            {
                // For layer 3 and beyond, or for a count without a case here, gridpos keeps the
                // array passed in by the previous call. Reassigning it only changes this call's
                // local reference.
                if (n.Count == 5)
                {
                    gridpos = new int[] {4, 5, 6, 7, 8};
                }
                else if (n.Count == 4)
                {
                    gridpos = new int[] {4, 5, 7, 8};
                }
                else if (n.Count == 3)
                {
                    gridpos = new int[] {5, 6, 7};
                }
                else if (n.Count == 2)
                {
                    gridpos = new int[] {5, 7};
                }
                else if (n.Count == 1)
                {
                    gridpos = new int[] {6};
                }
            }

            // Resets the slot cursor for this layer. findItemList gathers the catalog indices for
            // the next layer.
            gridCounts = 0;
            layer++;
            List<int> findItemList = new List<int>();
            for (int i = 0; i < n.Count; i++)
            {
                // The icon copies its slot's world position and scale but is parented to the panel
                // itself, not to the slot.
                GameObject goss = Instantiate(itembar, pyramid[gridpos[gridCounts]].transform.position, Quaternion.identity);
                goss.transform.SetParent(gameObject.transform);
                goss.transform.localScale = pyramid[gridpos[gridCounts]].transform.localScale;
                goss.GetComponent<Image>().color = Color.white;
                
                if (icons.Count > items.item[n[i]].id && items.item[n[i]].id >= 0)
                {
                    goss.GetComponent<Image>().sprite = icons[items.item[n[i]].id].GetComponent<Image>().sprite;
                }
                else
                {
                    goss.GetComponent<Image>().sprite = icons[0].GetComponent<Image>().sprite;
                }

                GameObject gosText = Instantiate(itemtext, pyramid[gridpos[gridCounts]].transform.position,
                    Quaternion.identity);
                gosText.transform.SetParent(gameObject.transform);
                // SetParent keeps the world position, so this then moves the text 39 local units
                // down to sit under its icon.
                gosText.transform.localPosition += new Vector3(0, -39, 0);
                gosText.transform.localScale = pyramid[gridpos[gridCounts]].transform.localScale;
                closePyram.Add(goss);
                closePyram.Add(gosText);
                // Records the item by slot number so hover, selection and recolor can find it from
                // the slot alone.
                int id = gridpos[gridCounts];
                syntheticValue[id] = items.item[n[i]].id;
                pyGrid[id] = goss;
                pyText[id] = gosText;
                gridCounts++;
                gosText.GetComponent<Text>().text = items.item[n[i]].price.ToString();
                // Only craftable items contribute their needs to the next layer. Duplicate needs
                // are kept, so an item needed twice takes two slots.
                if (items.item[n[i]].synthetic)
                {
                    if (items.item[n[i]] != null)
                    {
                        for (int j = 0; j < items.item[n[i]].need.Count; j++)
                        {
                            findItemList.Add(items.item[n[i]].need[j]);
                        }
                    }
                }
            }

            if (findItemList.Count > 0)
            {
                FindChilds(findItemList,gridpos,layer);
            }
        }
    }

    /// <summary>
    /// Builds the recipe tree for selectedID. The root item goes in slot 0 under pyramid[0], and
    /// FindChilds fills slots 1 to 8 from its needs. Slots that received an item are activated, the
    /// root id is stored in syntheticValue[0], the tree is recolored for player ID 0, and the tree
    /// view is marked as shown. All tab containers and the hover description are hidden first. The
    /// objects created here are cleared by the next ClosePyramid.
    /// </summary>
    public void ShowPyramid()
    {
        // Moves the selection highlight onto the root slot.
        toColorGrid.transform.position = pyramid[0].transform.position;
        for (int i = 0; i < itemClassBar.Count; i++)
        {
            itemClassBar[i].SetActive(false);
        }
        selectednode.SetActive(true);
        mosueEnterDescribes.SetActive(false);
        SetmedText("");
        int count = items.item[selectedID].need.Count;
        int[] gridpos = new int[]{};
        gridCounts = 0;
        GameObject gass = Instantiate(itembar, pyramid[0].transform.position, Quaternion.identity);
        gass.transform.SetParent(pyramid[0].transform);
        gass.transform.localScale = pyramid[0].transform.localScale;
        gass.GetComponent<Image>().color = Color.white;
        if (icons.Count > selectedID && selectedID >=0)
        {
            gass.GetComponent<Image>().sprite = icons[selectedID].GetComponent<Image>().sprite;
        }
        else
        {
            gass.GetComponent<Image>().sprite = icons[0].GetComponent<Image>().sprite;
        }

        GameObject gosText = Instantiate(itemtext, pyramid[0].transform.position, Quaternion.identity);
        gosText.transform.SetParent(pyramid[0].transform);
        gosText.transform.localPosition += new Vector3(0, -39, 0);
        gosText.transform.localScale = itemPos.transform.localScale;
        gosText.GetComponent<Text>().text = items.item[selectedID].price.ToString();
        closePyram.Add(gass);
        closePyram.Add(gosText);
        pyGrid[0] = gass;
        pyText[0] = gosText;
        // Starts at layer 1 with an empty gridpos. FindChilds replaces it before indexing whenever
        // the root has one to three needs.
        FindChilds(items.item[selectedID].need,gridpos,1);
        // Slot 0 is not touched here, and ClosePyramid never hides it. Only slots holding a
        // non-zero id are shown.
        for (int j = 1; j < pyramid.Length; j++)
        {
            if (syntheticValue[j] > 0)
            {
                pyramid[j].SetActive(true);  
            }
        }

        // Written after the activation loop, which starts at 1, so the root id never affects slot
        // visibility. Hover and click on slot 0 use this value.
        syntheticValue[0] = items.item[selectedID].id;
        
        Data data = Camera.main.GetComponent<CameraControl>().playerData;
        if (data)
        {
            if (data.ID == 0)
            {
                UpdateItemBlackOrWhite("py", data.gold);
            }
        }
        isshowall = false;
        isshowap = false;
        isshowar = false;
        isshowma = false;
        isshowpy = true;
        Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(2);
    }

    /// <summary>
    /// Destroys every recipe-tree object and hides the selected-node marker and slots 1 onward. It
    /// also replaces syntheticValue with zeros, so hover, select and recolor treat all slots as
    /// empty. pyGrid and pyText are left holding the destroyed objects.
    /// </summary>
    public void ClosePyramid()
    {
        // Destroy only schedules removal, so the entries stay in the list until the Clear below
        // empties it.
        int listcount = closePyram.Count;
        for (int j = 0; j < listcount; j++)
        {
            Destroy(closePyram[j]);
        }
        closePyram.Clear();
        selectednode.SetActive(false);
        syntheticValue = new int[9];
        for (int i = 1; i < pyramid.Length; i++)
        {
            pyramid[i].SetActive(false);  
        }
    }

    /// <summary>
    /// Handles a click on a shop cell with catalog index id. It prices the item as its catalog
    /// price minus the prices of the owned components that CanBuy3 finds anywhere in its recipe,
    /// and shows the buy button only if the player's gold covers that amount. Craftable items also
    /// open their recipe tree. Example: a 3000-gold item whose owned part costs 1100 needs 1900
    /// gold.
    /// </summary>
    public void Selecteding(int id)
    {
        int ItemPrice = 0;
        int havePrice = 0;
        if (id >= 0)
        {
            ItemPrice = items.item[id].price;
            // A fresh list of owned ids. CanBuy3 removes each id it claims, so one owned copy
            // counts toward only one need.
            List<int> list = new List<int>();
            Data Player = Camera.main.GetComponent<CameraControl>().playerData;
            for (int p = 0; p < Player.items.item.Count; p++)
            {
                if (Player.items.item[p] != null)
                {
                    list.Add(Player.items.item[p].id);
                }
            }
            List<int> itemnubmer = CanBuy3(items.item[id].id,ref list);
            foreach (int number in itemnubmer)
            {  
                havePrice += items.item[number].price;
            }
        }

        // selectedID is set here only when CameraControl.GetPlayer reports a player. Craftable
        // items set it again below regardless.
        if (Camera.main.GetComponent<CameraControl>().GetPlayer())
        {
            Data playerData1 = Camera.main.GetComponent<CameraControl>().playerData;
            selectedID = id;
            if (playerData1.gold >= ItemPrice - havePrice)
            {
                buyButton.SetActive(true);
            }
            else
            {
                buyButton.SetActive(false);
            }
        }

        //pyramid
        if (items.item[id].synthetic)
        {
            // Opening the tree also moves the highlight to the root slot and switches the view
            // flags to the tree.
            selectedID = id;
            ShowPyramid();  
        }
    }
    
    /// <summary>
    /// 购买按钮
    /// </summary>
    public void Buy()
    {
        // Purchases selectedID for the player. Buy itself compares no gold, so it depends on the
        // buy button being shown only when the item is affordable. Components taken by CanBuy2
        // leave the inventory and their prices come off the charge. The item then stacks onto a
        // matching slot, fills the first empty slot, or is appended while there are fewer than six
        // entries. Afterwards the owned grid, stat display, cooldown icons and the visible view's
        // colors are refreshed.
        Data playerData = Camera.main.GetComponent<CameraControl>().playerData;
        int price = 0;
        if (playerData.items.item != null)
        {
            if (playerData.items.item.Count != 0)
            {
                for (int i = 0; i < playerData.items.item.Count; i++)
                {
                    if (playerData.items.item[i] != null)
                    {
                        // Only one copy of item id 10 may be owned. Buying it again returns before
                        // anything changes.
                        if (playerData.items.item[i].id == 10 && selectedID == 10)//限制石中剑
                        {
                            return;
                        } 
                    }
                }
                // From here on the inventory changes. CanBuy2 sets the consumed component slots to
                // null and subtracts their stats, and price holds their combined cost. Those null
                // slots can then be reused by the empty-slot search below.
                price = CanBuy2(selectedID); //确定能买之后才拿走合成用的部件
                bool lab = false;
                // A stackable item that is already owned adds one to that slot's number instead of
                // taking a new slot. The first matching slot wins.
                if (items.item[selectedID].superposition)//是否可堆叠
                {
                    for (int i = 0; i < playerData.items.item.Count; i++)
                    {
                        if (playerData.items.item[i] != null)
                        {
                            if (items.item[selectedID].id == playerData.items.item[i].id)
                            {
                                playerData.items.item[i].number += 1;
                                // The charge is the catalog price minus the consumed components.
                                // Example: price 3000 with a 1100 component costs 1900; with no
                                // components it costs the full 3000.
                                playerData.gold -= items.item[selectedID].price - price;
                                switch (items.item[selectedID].id)
                                {
                                    case 1: case 2:
                                        Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(16);
                                        break;
                                    default:break;
                                }
                                playerUI.GetComponent<UIManager>().UpdateGoldAndKDA(playerData.gold);
                                // Count labels are updated both in this panel and in UIManager's
                                // own sixText.
                                sixText[i].GetComponent<Text>().text = playerData.items.item[i].number.ToString();
                                playerUI.GetComponent<UIManager>().sixText[i].GetComponent<Text>().text = playerData.items.item[i].number.ToString();
                                lab = true;
                                // The button's new state compares gold with the full catalog
                                // price, not the discounted one.
                                if (playerData.gold >= items.item[selectedID].price)
                                {
                                    buyButton.SetActive(true);  
                                }
                                else
                                {
                                    buyButton.SetActive(false);
                                }
                                break;
                            }
                        }
                    }
                }
                if (!lab)
                {
                    // noelse stays true if no empty slot is found. lastn ends as the last index
                    // checked, which is Count-1 when the loop runs out.
                    bool noelse = true;
                    int lastn = 0;
                    for (int i = 0; i < playerData.items.item.Count; i++)
                    {
                        lastn = i;
                        bool ist = true;
                        // A slot counts as empty when it is null or its number is 0 or less.
                        if (playerData.items.item[i] != null && playerData.items.item[i].number > 0)
                        {
                            ist = false;
                        }
                        if (ist)
                        {
                            // The JSON round trip gives the player a separate JsonData object, so
                            // later number changes do not touch the catalog entry.
                            JsonData jsondata = JsonUtility.FromJson<JsonData>(JsonUtility.ToJson(items.item[selectedID]));
                            playerData.items.item[i] = jsondata;
                            if (items.item[selectedID].superposition)//是否可堆叠
                            {
                                sixText[i].SetActive(true);     
                                sixText[i].GetComponent<Text>().text = items.item[selectedID].number.ToString();
                                playerUI.GetComponent<UIManager>().sixText[i].SetActive(true);
                                playerUI.GetComponent<UIManager>().sixText[i].GetComponent<Text>().text = items.item[selectedID].number.ToString();
                            }
                            playerData.gold -= items.item[selectedID].price - price;
                            // Purchase sound: 16 for ids 1 and 2, and 18 for ids 3, 4, 5, 9, 10 or
                            // any id of 16 or more. Other ids play no sound.
                            switch (items.item[selectedID].id)
                            {
                                case 1: case 2:
                                    Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(16);
                                    break;
                                case 3: case 4: case 5: case 9: case 10:
                                    Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(18);
                                    break;
                                default:
                                    if (items.item[selectedID].id >= 16)
                                    {
                                        Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(18);
                                    }
                                    break;
                            }
                            playerData.UpdateAbility(i,1);
                            playerUI.GetComponent<UIManager>().UpdateGoldAndKDA(playerData.gold);
                            playerUI.GetComponent<UIManager>().UpdateItems(playerData.items);
                            if (playerData.gold >= items.item[selectedID].price)
                            {
                                buyButton.SetActive(true);
                            }
                            else
                            {
                                buyButton.SetActive(false);
                            }
                            noelse = false;
                            break;
                        }
                    }
                    if (noelse)
                    {
                        // Appends only while the inventory has fewer than six entries. lastn + 1
                        // equals the old Count, which is the index the new entry receives.
                        if (playerData.items.item.Count < 6)
                        {
                            JsonData jsondata = JsonUtility.FromJson<JsonData>(JsonUtility.ToJson(items.item[selectedID]));
                            playerData.items.item.Add(jsondata);
                            if (items.item[selectedID].superposition)//是否可堆叠
                            {
                                sixText[lastn + 1].SetActive(true);     
                                sixText[lastn + 1].GetComponent<Text>().text = items.item[selectedID].number.ToString();
                                playerUI.GetComponent<UIManager>().sixText[lastn + 1].SetActive(true);
                                playerUI.GetComponent<UIManager>().sixText[lastn + 1].GetComponent<Text>().text = items.item[selectedID].number.ToString();
                            }
                            playerData.gold -= items.item[selectedID].price - price;
                            switch (items.item[selectedID].id)
                            {
                                case 1: case 2:
                                    Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(16);
                                    break;
                                case 3: case 4: case 5: case 9: case 10:
                                    Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(18);
                                    break;
                                default:
                                    if (items.item[selectedID].id >= 16)
                                    {
                                        Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(18);
                                    }
                                    break;
                            }
                            playerData.UpdateAbility(lastn + 1,1);
                            playerUI.GetComponent<UIManager>().UpdateGoldAndKDA(playerData.gold);
                            playerUI.GetComponent<UIManager>().UpdateItems(playerData.items);
                            if (playerData.gold >= items.item[selectedID].price)
                            {
                                buyButton.SetActive(true);
                            }
                            else
                            {
                                buyButton.SetActive(false);
                            }
                        }
                        else
                        {
                            Debug.Log("超出装备最大数量!");
                        }
                    }
                }
            }
            else
            {
                // Empty inventory list: the item becomes slot 0. price is still 0 here because
                // CanBuy2 ran only in the branch above, so the full catalog price is charged.
                JsonData jsondata = JsonUtility.FromJson<JsonData>(JsonUtility.ToJson(items.item[selectedID]));
                playerData.items.item.Add(jsondata);
                if (items.item[selectedID].superposition)//是否可堆叠
                {
                    sixText[0].SetActive(true);     
                    sixText[0].GetComponent<Text>().text = items.item[selectedID].number.ToString();
                    playerUI.GetComponent<UIManager>().sixText[0].SetActive(true);
                    playerUI.GetComponent<UIManager>().sixText[0].GetComponent<Text>().text = items.item[selectedID].number.ToString();
                }
                playerData.gold -= items.item[selectedID].price - price;
                switch (items.item[selectedID].id)
                {
                    case 1: case 2:
                        Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(16);
                        break;
                    case 3: case 4: case 5: case 9: case 10:
                        Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(18);
                        break;
                    default:
                        if (items.item[selectedID].id >= 16)
                        {
                            Camera.main.GetComponent<CameraControl>().soundManager.PlayAudio(18);
                        }
                        break;
                }
                playerData.UpdateAbility(0,1);
                playerUI.GetComponent<UIManager>().UpdateGoldAndKDA(playerData.gold);
                playerUI.GetComponent<UIManager>().UpdateItems(playerData.items);
                if (playerData.gold >= items.item[selectedID].price)
                {
                    buyButton.SetActive(true);  
                }
                else
                {
                    buyButton.SetActive(false);
                }
            }
        }

        // Refreshes the owned-item slots from the central server's player Data.
        UpDateItemGrid();
        // Only the first two entries come from the player's stats; the others are fixed values
        // passed to UpdateAbilityValue.
        float[] pl = new float[] { playerData.abilitys.dynamic_attack_power,playerData.armors,1,0.5f,0,0,1,500 };
        playerUI.GetComponent<UIManager>().UpdateAbilityValue(pl);
        
        // Moves each cooldown icon whose id matches an owned item onto that item's UI slot,
        // copying its position and scale, and re-enables the icon if it was hidden. This lets
        // icons follow items that changed slot.
        List<GameObject> cdList = playerUI.GetComponent<UIManager>().coolingIcons;
        for (int p = 0; p < playerData.items.item.Count; p++)
        {
            for (int j = 0; j < cdList.Count; j++)
            {
                if (cdList[j] != null)
                {
                    if (playerData.items.item[p] != null)
                    {
                        if (cdList[j].GetComponent<CoolingIcon>().id == playerData.items.item[p].id)
                        {
                            cdList[j].transform.SetParent(gameObject.transform);
                            cdList[j].transform.SetParent(playerUI.GetComponent<UIManager>().items[p].transform);
                            cdList[j].transform.position =
                                playerUI.GetComponent<UIManager>().items[p]
                                    .transform.position;
                            cdList[j].transform.localScale = playerUI.GetComponent<UIManager>()
                                .items[p].transform.localScale;
                            if (!cdList[j].GetComponent<Image>().enabled)
                            {
                                cdList[j].GetComponent<Image>().enabled = true;
                                cdList[j].GetComponent<CoolingIcon>().texts.enabled = true;
                            }
                        }
                    }
                    }
                
            }
        }
        
        // Recolors whichever view is currently visible, chosen by the view flags.
        // UpdateItemBlackOrWhite accepts these lowercase names.
        Data playerData1 = Camera.main.GetComponent<CameraControl>().playerData;
        if (playerData1)
        {
            if (playerData1.ID == 0)
            {
                int gold = playerData1.gold;
                if (isshowall)
                {
                    UpdateItemBlackOrWhite("all", gold);
                }
                else if (isshowap)
                {
                    UpdateItemBlackOrWhite("ap",gold);
                }
                else if(isshowar)
                {
                    UpdateItemBlackOrWhite("ar",gold);
                }
                else if (isshowma)
                {
                    UpdateItemBlackOrWhite("ma",gold);
                }
                else if (isshowpy)
                {
                    UpdateItemBlackOrWhite("py",gold);
                }
            }  
        }
    }

    /// <summary>
    /// Sells the item in inventory slot selectedHave for 75% of its price per unit; the unit price
    /// is truncated to an int before it is multiplied by the stack size. Example: price 999 and
    /// number 3 gives (int)749.25 * 3 = 2247 gold. The method hides the slot's count labels and
    /// every cooldown icon tied to that id, calls UpdateAbility with 0, then refreshes the grid,
    /// stats, UI items, cooldown icon placement and the visible view's colors.
    /// </summary>
    public void Sell()
    {
        Data playerData = Camera.main.GetComponent<CameraControl>().playerData;
        if (playerData != null)
        {
            // An out-of-range or null slot skips the sale, but the UI refresh below still runs.
            if (playerData.items.item.Count > selectedHave)
            {
                if (playerData.items.item[selectedHave] != null)
                {
                    playerData.gold +=
                        (int)(playerData.items.item[selectedHave].price * 0.75f) * playerData.items.item[selectedHave].number;
                    playerUI.GetComponent<UIManager>().UpdateGoldAndKDA(playerData.gold);
                    playerUI.GetComponent<UIManager>().sixText[selectedHave].SetActive(false);
                    sixText[selectedHave].SetActive(false);
                    if (playerUI.GetComponent<UIManager>().coolingIcons.Count != 0)
                    {
                        for (int p = 0; p < playerUI.GetComponent<UIManager>().coolingIcons.Count; p++)
                        {
                            if (playerUI.GetComponent<UIManager>().coolingIcons[p] != null &&
                                playerUI.GetComponent<UIManager>().coolingIcons[p].GetComponent<CoolingIcon>().id ==
                                playerData.items.item[selectedHave].id)
                            {
                                playerUI.GetComponent<UIManager>().coolingIcons[p].GetComponent<CoolingIcon>().texts
                                    .enabled = false;
                                playerUI.GetComponent<UIManager>().coolingIcons[p].GetComponent<Image>()
                                    .enabled = false;
                            }
                        }
                    }
                    playerData.UpdateAbility(selectedHave,0);
                    
                    UpDateItemGrid();
                    float[] pl = new float[]
                        {playerData.abilitys.dynamic_attack_power, playerData.armors, 1, 0.5f, 0, 0, 1, 500};
                    playerUI.GetComponent<UIManager>().UpdateAbilityValue(pl);
                }
            }

            playerUI.GetComponent<UIManager>().UpdateItems(playerData.items);
            
            // Unlike in Buy, this pass only repositions matching icons and leaves their enabled
            // state alone, so icons hidden above stay hidden.
            List<GameObject> cdList = playerUI.GetComponent<UIManager>().coolingIcons;
            for (int p = 0; p < playerData.items.item.Count; p++)
            {
                for (int j = 0; j < cdList.Count; j++)
                {
                    if (cdList[j] != null)
                    {
                        if (playerData.items.item[p] != null)
                        {
                            if (cdList[j].GetComponent<CoolingIcon>().id == playerData.items.item[p].id)
                            {
                                cdList[j].transform.SetParent(gameObject.transform);
                                cdList[j].transform.SetParent(playerUI.GetComponent<UIManager>()
                                    .items[p].transform);
                                cdList[j].transform.position =
                                    playerUI.GetComponent<UIManager>().items[p]
                                        .transform.position;
                                cdList[j].transform.localScale = playerUI.GetComponent<UIManager>()
                                    .items[p].transform.localScale;
                            }
                        }
                    }
                        
                }
            }
            
        }
        Data playerData1 = Camera.main.GetComponent<CameraControl>().playerData;
        if (playerData1)
        {
            if (playerData1.ID == 0)
            {
                int gold = playerData1.gold;
                if (isshowall)
                {
                    UpdateItemBlackOrWhite("all", gold);
                }
                else if (isshowap)
                {
                    UpdateItemBlackOrWhite("ap",gold);
                }
                else if(isshowar)
                {
                    UpdateItemBlackOrWhite("ar",gold);
                }
                else if (isshowma)
                {
                    UpdateItemBlackOrWhite("ma",gold);
                }
                else if (isshowpy)
                {
                    UpdateItemBlackOrWhite("py",gold);
                }
            }  
        }
    }

    /// <summary>
    /// Records the inventory slot for Sell and shows the owned-slot highlight over it.
    /// </summary>
    public void selectedHaveID(int n)
    {
        selectedHave = n;
        htoColorGrid.SetActive(true);
        htoColorGrid.transform.position = haveItemsGrid[n].transform.position;
    }
    /// <summary>
    /// 更新网格
    /// </summary>
    public void UpDateItemGrid()
    {
        // Player Data is fetched through centralServer here, while the rest of the class uses
        // CameraControl.playerData.
        Data playerData1 = Camera.main.GetComponent<CameraControl>().centralServer.GetComponent<CentralServer>().player.GetComponent<Data>();
        if (playerData1.items.item != null)
        {
            // sixText and haveItemsGrid need at least as many entries as the inventory list. For
            // each slot the count label is hidden first. The icon is drawn in full color when
            // number is above 0 and made fully transparent otherwise; ids beyond icons show the
            // iconsX sprite.
            for (int i = 0; i < playerData1.items.item.Count; i++)
            {
                sixText[i].SetActive(false);
                if (playerData1.items.item[i] != null)
                {
                    if (playerData1.items.item[i].number > 0)
                    {
                        haveItemsGrid[i].GetComponent<Image>().color = new Color(1,1,1,1);
                        if (icons.Count > playerData1.items.item[i].id)
                        {
                            haveItemsGrid[i].GetComponent<Image>().sprite = icons[playerData1.items.item[i].id].GetComponent<Image>().sprite;
                        }
                        else
                        {
                            haveItemsGrid[i].GetComponent<Image>().sprite = iconsX.GetComponent<Image>().sprite;
                        }
                        // Stackable items show their count again. Other items keep the label
                        // hidden from the start of the iteration.
                        if (playerData1.items.item[i].superposition)//是否可堆叠
                        {
                            sixText[i].GetComponent<Text>().text = playerData1.items.item[i].number.ToString();
                            sixText[i].SetActive(true);
                        }
                    }
                    else
                    {
                        haveItemsGrid[i].GetComponent<Image>().color = new Color(0,0,0,0);
                    }
                }
                else
                {
                    haveItemsGrid[i].GetComponent<Image>().color = new Color(0,0,0,0);
                }
            }    
        }
    }

    public void SetmedText(string str)
    {
        medText.GetComponent<Text>().text = str;
    }
    /// <summary>
    /// 鼠标碰撞(已拥物体)
    /// </summary>
    /// <param name="n">id</param>
    public void MouseEnters(int n)
    {
        // Hovering over owned slot n loads that item's description. If the result is non-empty,
        // the box is shown 128 units to the right of the UI slot. An empty slot leaves medText
        // untouched, so the box stays hidden only if MouseExits has cleared it.
        Data playerData1 = Camera.main.GetComponent<CameraControl>().playerData;
        if (playerData1)
        {
            if (playerData1 != null)
            {
                if (playerData1.items.item != null)
                {
                    if (playerData1.items.item.Count > n)
                    {
                        if (playerData1.items.item[n] != null)
                        {
                            SetmedText(playerData1.items.item[n].describe);
                        }
                    }
                }
            }  
        }
        if (medText.GetComponent<Text>().text != "")
        {
            List<GameObject> Grid = playerUI.GetComponent<UIManager>().items;
            // The position is copied from the slot first, and then the local offset is added on
            // top.
            mosueEnterDescribes.transform.position = Grid[n].transform.position;
            mosueEnterDescribes.transform.localPosition += new Vector3(128,0,0);
            mosueEnterDescribes.SetActive(true);
        }
    }

    /// <summary>
    /// Hovering over recipe slot n does nothing for empty slots (id 0). Otherwise the slot item's
    /// description is shown in the box, offset by (128, -75) from the slot.
    /// </summary>
    public void MouseEnters2(int n)
    {
        if (syntheticValue[n] != 0)
        {
            if (items != null)
            {
                if (items.item != null)
                {
                    // Guards the id-as-index lookup against ids beyond the end of the catalog.
                    if (items.item.Count > syntheticValue[n])
                    {
                        if (items.item[syntheticValue[n]] != null)
                        {
                            SetmedText(items.item[syntheticValue[n]].describe);
                        }
                    }
                }
            }  
            if (medText.GetComponent<Text>().text != "")
            {
                mosueEnterDescribes.transform.position = pyramid[n].transform.position;
                mosueEnterDescribes.transform.localPosition += new Vector3(128,-75,0);
                mosueEnterDescribes.SetActive(true);
            }  
        }
    }

    /// <summary>
    /// Same as MouseEnters2, and also logs the slot's item id.
    /// </summary>
    public void MouseEnters3(int n)
    {
        if (syntheticValue[n] != 0)
        {
            Debug.Log("ID为:" + syntheticValue[n]);
            if (items != null)
            {
                if (items.item != null)
                {
                    if (items.item.Count > syntheticValue[n])
                    {
                        if (items.item[syntheticValue[n]] != null)
                        {
                            SetmedText(items.item[syntheticValue[n]].describe);
                        }
                    }
                }
            }  
            if (medText.GetComponent<Text>().text != "")
            {
                mosueEnterDescribes.transform.position = pyramid[n].transform.position;
                mosueEnterDescribes.transform.localPosition += new Vector3(128,-75,0);
                mosueEnterDescribes.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Hides the box and empties medText. The hover methods rely on this to keep the box hidden
    /// over slots with no description.
    /// </summary>
    public void MouseExits(int n)
    {
        mosueEnterDescribes.SetActive(false);
        SetmedText("");
    }
    /// <summary>
    /// 合成按钮改变
    /// </summary>
    /// <param name="n"></param>
    public void SelectedSynthesisGrid(int n)
    {
        // Clicking recipe slot n selects that slot's item and moves the highlight there; empty
        // slots change only the highlight position.
        if (syntheticValue[n] != 0)
        {
            selectedID = items.item[syntheticValue[n]].id;
            // The buy button follows the alpha of the slot's price text. UpdateItemBlackOrWhite
            // sets that alpha to 0.5 when the item is unaffordable and to 1 otherwise, so the
            // button reflects the last recolor.
            if (pyText[n].GetComponent<Text>().color.a >= 1)
            {
                buyButton.SetActive(true);
            }
            else
            {
                buyButton.SetActive(false);  
            }
        }
        toColorGrid.transform.position = pyramid[n].transform.position;
    }

    /// <summary>
    /// Recolors one view by affordability. who picks the view (All, AP, AR, MA or py, each accepted
    /// in three letter cases); any other value changes nothing. For each item it asks CanBuy3 which
    /// owned components the recipe would consume and subtracts their prices. If the remainder
    /// exceeds gold, the cell turns grey and the text half transparent. Otherwise the cell is
    /// white, and the text is green when a discount applied and white when not. The text always
    /// shows the remainder.
    /// </summary>
    public void UpdateItemBlackOrWhite(string who, int gold)
    {
        if (who == "All" || who == "all" || who == "ALL")
        {
            // The All loop starts at 1 to match the null placeholder at allGrid[0]. Example: price
            // 2500, owned parts worth 800 and gold 1500 give 1700 > 1500, so the cell is greyed
            // and shows 1700 at half alpha.
            if (allGrid.Count > 0 && allText.Count > 0 && items.item.Count > 0)
            {
                for (int i = 1; i < items.item.Count; i++)
                {
                    if (items.item[i] != null)
                    {
                        // The owned-id list is rebuilt for each item because CanBuy3 removes ids
                        // from it as it claims them.
                        List<int> list = new List<int>();
                        Data Player = Camera.main.GetComponent<CameraControl>().playerData;
                        for (int p = 0; p < Player.items.item.Count; p++)
                        {
                            if (Player.items.item[p] != null)
                            {
                                list.Add(Player.items.item[p].id);
                            }
                        }
                        List<int> itemnubmer = CanBuy3(items.item[i].id,ref list);
                        int black = 0;
                        foreach (int number in itemnubmer)
                        {
                            black += items.item[number].price;
                        }

                        // The comparison uses this entry's price and the text uses the entry found
                        // by id. These are the same item under the id-equals-index layout.
                        if (items.item[i].price - black > gold)
                        {
                            allGrid[i].GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,1);
                            allText[i].GetComponent<Text>().text =
                                (items.item[items.item[i].id].price - black).ToString();
                            allText[i].GetComponent<Text>().color = new Color(1,1,1,0.5f);
                        }
                        else
                        {
                            allGrid[i].GetComponent<Image>().color = Color.white;
                            allText[i].GetComponent<Text>().text =
                                (items.item[items.item[i].id].price - black).ToString();
                            if (black > 0)
                            {
                                allText[i].GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                allText[i].GetComponent<Text>().color = Color.white;
                            }
                            
                        }
                    }
                }

                return ;
            }

            return ;
        }else if (who == "AP" || who == "Ap" || who == "ap")
        {
            // Category lists start at 0 because CreateGrid adds no placeholder for tabs other than
            // All.
            if (apGrid.Count > 0 && apText.Count > 0 && jdAPItem.item.Count > 0)
            {
                for (int i = 0; i < jdAPItem.item.Count; i++)
                {
                    if (jdAPItem.item[i] != null)
                    {
                        List<int> list = new List<int>();
                        Data Player = Camera.main.GetComponent<CameraControl>().playerData;
                        for (int p = 0; p < Player.items.item.Count; p++)
                        {
                            if (Player.items.item[p] != null)
                            {
                                list.Add(Player.items.item[p].id);
                            }
                        }
                        List<int> itemnubmer = CanBuy3(jdAPItem.item[i].id,ref list);
                        int black = 0;
                        foreach (int number in itemnubmer)
                        {
                            black += items.item[number].price;
                        }
                        
                        if (jdAPItem.item[i].price - black > gold)
                        {
                            apGrid[i].GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,1);
                            apText[i].GetComponent<Text>().text =
                                (items.item[jdAPItem.item[i].id].price - black).ToString();
                            apText[i].GetComponent<Text>().color = new Color(1,1,1,0.5f);
                        }
                        else
                        {
                            apGrid[i].GetComponent<Image>().color = Color.white;
                            apText[i].GetComponent<Text>().text =
                                (items.item[jdAPItem.item[i].id].price - black).ToString();
                            if (black > 0)
                            {
                                apText[i].GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                apText[i].GetComponent<Text>().color = Color.white;
                            }
                        }
                    }
                }

                return ;
            }

            return ;
        }else if (who == "AR" || who == "Ar" || who == "ar")
        {
            if (arGrid.Count > 0 && arText.Count > 0 && jdARItem.item.Count > 0)
            {
                for (int i = 0; i < jdARItem.item.Count; i++)
                {
                    if (jdARItem.item[i] != null)
                    {
                        List<int> list = new List<int>();
                        Data Player = Camera.main.GetComponent<CameraControl>().playerData;
                        for (int p = 0; p < Player.items.item.Count; p++)
                        {
                            if (Player.items.item[p] != null)
                            {
                                list.Add(Player.items.item[p].id);
                            }
                        }
                        List<int> itemnubmer = CanBuy3(jdARItem.item[i].id,ref list);
                        int black = 0;
                        foreach (int number in itemnubmer)
                        {
                            black += items.item[number].price;
                        }
                        
                        if (jdARItem.item[i].price - black > gold)
                        {
                            arGrid[i].GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,1);
                            arText[i].GetComponent<Text>().text =
                                (items.item[jdARItem.item[i].id].price - black).ToString();
                            arText[i].GetComponent<Text>().color = new Color(1,1,1,0.5f);
                        }
                        else
                        {
                            arGrid[i].GetComponent<Image>().color = Color.white;
                            arText[i].GetComponent<Text>().text =
                                (items.item[jdARItem.item[i].id].price - black).ToString();
                            if (black > 0)
                            {
                                arText[i].GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                arText[i].GetComponent<Text>().color = Color.white;
                            }
                        }
                    }
                }

                return ;
            }

            return ;
        }else if (who == "Ma" || who == "MA" || who == "ma")
        {
            if (maGrid.Count > 0 && maText.Count > 0 && jdMAItem.item.Count > 0)
            {
                for (int i = 0; i < jdMAItem.item.Count; i++)
                {
                    if (jdMAItem.item[i] != null)
                    {
                        List<int> list = new List<int>();
                        Data Player = Camera.main.GetComponent<CameraControl>().playerData;
                        for (int p = 0; p < Player.items.item.Count; p++)
                        {
                            if (Player.items.item[p] != null)
                            {
                                list.Add(Player.items.item[p].id);
                            }
                        }
                        List<int> itemnubmer = CanBuy3(jdMAItem.item[i].id,ref list);
                        int black = 0;
                        foreach (int number in itemnubmer)
                        {
                            black += items.item[number].price;
                        }
                        
                        if (jdMAItem.item[i].price - black > gold)
                        {
                            maGrid[i].GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,1);
                            maText[i].GetComponent<Text>().text =
                                (items.item[jdMAItem.item[i].id].price - black).ToString();
                            maText[i].GetComponent<Text>().color = new Color(1,1,1,0.5f);
                        }
                        else
                        {
                            maGrid[i].GetComponent<Image>().color = Color.white;
                            maText[i].GetComponent<Text>().text =
                                (items.item[jdMAItem.item[i].id].price - black).ToString();
                            if (black > 0)
                            {
                                maText[i].GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                maText[i].GetComponent<Text>().color = Color.white;
                            }
                        }
                    }
                }

                return ;
            }

            return ;
        }else if (who == "py" || who == "PY" || who == "Py")
        {
            // Tree view: slots whose syntheticValue is 0 are skipped, and so are slots whose
            // objects were destroyed, since those compare equal to null.
            for (int i = 0; i < pyGrid.Count; i++)
            {
                if (pyGrid[i] != null && pyText[i] != null)
                {
                    if (syntheticValue[i] > 0)
                    {
                        List<int> list = new List<int>();
                        Data Player = Camera.main.GetComponent<CameraControl>().playerData;
                        for (int p = 0; p < Player.items.item.Count; p++)
                        {
                            if (Player.items.item[p] != null)
                            {
                                list.Add(Player.items.item[p].id);
                            }
                        }
                        List<int> itemnubmer = CanBuy3(syntheticValue[i],ref list);
                        int black = 0;
                        foreach (int number in itemnubmer)
                        {
                            black += items.item[number].price;
                        }
                        
                        if (items.item[syntheticValue[i]].price - black > gold)
                        {
                            pyGrid[i].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
                            pyText[i].GetComponent<Text>().text =
                                (items.item[syntheticValue[i]].price - black).ToString();
                            pyText[i].GetComponent<Text>().color = new Color(1, 1, 1, 0.5f);
                        }
                        else
                        {
                            pyGrid[i].GetComponent<Image>().color = Color.white;
                            pyText[i].GetComponent<Text>().text =
                                (items.item[syntheticValue[i]].price - black).ToString();
                            if (black > 0)
                            {
                                pyText[i].GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                pyText[i].GetComponent<Text>().color = Color.white;
                            }
                        }  
                    }
                }
            }
        }

        return;
    }
    /// <summary>
    /// 购买所需的总价格
    /// </summary>
    /// <returns></returns>
    public int CanBuy(int n)
    {
        // Sums the prices of the item's direct needs that the player owns, matching each owned
        // copy once; it does not look into sub-recipes. Example: needs [3, 3] with one id 3 owned
        // counts item 3's price once.
        int itemprice = 0;
        List<int> has = new List<int>();
        Data Player = Camera.main.GetComponent<CameraControl>().playerData;
        if (!Player && n <= 0 && n > items.item.Count)
        {
            return itemprice;
        }
        for (int i = 0; i < Player.items.item.Count; i++)
        {
            if (Player.items.item[i] != null)
            {
                has.Add(Player.items.item[i].id);
            }
        }
        for (int i = 0; i < items.item[n].need.Count; i++)
        {
            for (int j = 0; j < has.Count; j++)
            {
                if (items.item[n].need[i] == has[j])
                {
                    itemprice += items.item[items.item[n].need[i]].price;
                    // Removing the matched id stops one owned copy from covering two identical
                    // needs.
                    has.RemoveAt(j);
                    break;
                }
            }
        }
        return itemprice;
    }
    /// <summary>
    /// 购买后对应的Player数值更新
    /// </summary>
    /// <param name="n"></param>
    /// <returns></returns>
    public int CanBuy2(int n)
    {
        // Consumes the components that buying item n would use. CanBuy3 picks them from the owned
        // ids across the whole recipe tree. For each one, this method adds its price, removes its
        // stat bonuses from the player and sets the first inventory slot holding it to null. It
        // returns the summed price, which Buy subtracts from the charge. Call it only when the
        // purchase goes ahead, because the inventory is changed.
        int itemprice = 0;
        List<int> has = new List<int>();
        Data Player = Camera.main.GetComponent<CameraControl>().playerData;
        if (!Player && n <= 0 && n > items.item.Count)
        {
            return itemprice;
        }
        for (int i = 0; i < Player.items.item.Count; i++)
        {
            if (Player.items.item[i] != null)
            {
                has.Add(Player.items.item[i].id);
            }
        }
        List<int> itemnubmer = CanBuy3(n,ref has);
        foreach (int number in itemnubmer)
        {
            itemprice += items.item[number].price;
            // The first slot with a matching id is consumed and the search stops. Two identical
            // components therefore clear two slots across two iterations, since the first is
            // already null.
            for (int i = 0; i < Player.items.item.Count; i++)
            {
                if (Player.items.item[i] != null)
                {
                    if (Player.items.item[i].id == number)
                    {
                        if (Player.items.item[i].ability.Count > 0)
                        {
                            for (int j = 0; j < Player.items.item[i].ability.Count; j++)
                            {
                                // Removes bonuses by ability code: 1 lowers dynamic_attack_power,
                                // 2 lowers armors, 9 lowers dynamic_life_steal, and 14 lowers crit
                                // by value / 100. For example, a value of 20 lowers crit by 0.2.
                                switch (Player.items.item[i].ability[j])
                                {
                                    case 1:
                                        Player.abilitys.dynamic_attack_power -= Player.items.item[i].value[j];
                                        break;
                                    case 2:
                                        Player.armors -= Player.items.item[i].value[j];
                                        break;
                                    case 9:
                                        Player.abilitys.dynamic_life_steal -= Player.items.item[i].value[j];
                                        break;
                                    case 14:
                                        Player.crit -= Player.items.item[i].value[j] / 100f;
                                        break;
                                    default:break;
                                }
                            }
                        }
                        Player.items.item[i] = null;
                        break;
                    } 
                }
            }
        }
        return itemprice;
    }
    /// <summary>
    /// 数是否为己有
    /// </summary>
    /// <param name="n"></param>
    /// <param name="redundant"></param>
    /// <returns></returns>
    public List<int> CanBuy3(int n,ref List<int> redundant)
    {
        // Recursively finds which owned items buying n would consume, and returns their ids.
        // Non-craftable items return an empty list. First, each need claims the first matching id
        // from redundant. If every need matched, or no owned ids remain, the matches are returned.
        // Otherwise each unmatched need is searched the same way for owned sub-components.
        // redundant is shared through the recursion and shrinks as ids are claimed, so one owned
        // copy is used at most once.
        List<int> buynext = new List<int>();
        if (!items.item[n].synthetic)
        {
            return buynext;
        }
        List<int> findindex = new List<int>();
        for (int i = 0; i < items.item[n].need.Count; i++)
        {
            for (int j = 0; j < redundant.Count; j++)
            {
                if (redundant[j] == items.item[n].need[i])
                {
                    buynext.Add(redundant[j]);
                    redundant.RemoveAt(j);
                    findindex.Add(i);
                    break;
                }
            }
        }

        // Every direct need is already owned, so no sub-recipe is searched.
        if (buynext.Count == items.item[n].need.Count)
        {
            return buynext;
        }
        if (redundant.Count == 0)
        {
            return buynext;
        }
        // Example: A needs [B, C], B needs [D, E], and the player owns C and D. The first pass
        // claims C; B is unmatched, so the recursion into B claims D, and the result is [C, D].
        for (int i = 0; i < items.item[n].need.Count; i++)
        {
            bool isf = true;
            for (int j = 0; j < findindex.Count; j++)
            {
                if (findindex[j] == i)
                {
                    isf = false;
                    break;
                }
            }
            if (isf)
            {
                List<int> list1 = CanBuy3(items.item[n].need[i], ref redundant);
                for (int j = 0; j < list1.Count; j++)
                {
                    buynext.Add(list1[j]);
                }
            }
        }
        return buynext;
    }
}
