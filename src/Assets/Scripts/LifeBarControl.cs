/*
 * Drives a two-layer health bar under a unit: the front bar's x scale is set from current vitality
 * times a width-per-point ratio, and the back bar trails behind it to show recent damage. When the
 * front width reaches zero, Update runs the death handling for the parent, chosen by tag and
 * Data.ID: removal from CentralServer.gameObjectsList and destruction, an in-place refill for the
 * ID 0 unit, or tower breaking and resetting. Other scripts such as
 * PublicStaticMethods.VitalityDown change vitality and then call UpdateDisplay; Update itself only
 * reacts to bar widths.
 */
using System.Collections.Generic;
using UnityEngine;

public class LIfeBarControl : MonoBehaviour
{
    // Start is called before the first frame update
    private float ratio; //设置比例
    private GameObject master;
    public GameObject front;
    public GameObject back;
    private float baseWidth;

    void Start()
    {
        master = transform.parent.gameObject;
        if (
            master.tag == "Player" || master.tag == "Soldier" || master.tag == "BlueDT" || master.tag == "RedDT"
        ) //任何带有血量控制的角色
        {
            baseWidth = front.transform.localScale.x;
            // Width per point of vitality; e.g. a full width of 1 and max_vitality 500 gives
            // 0.002, so 250 vitality draws a bar 0.5 wide. Parents with any other tag keep ratio
            // at 0.
            ratio = baseWidth / master.GetComponent<Data>().abilitys.max_vitality;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Unity's overloaded bool test treats destroyed objects as missing too, so the frame is
        // skipped once any of the three is gone.
        if (front && back && master)
        {
            // This branch reruns every frame while the width stays at or below zero; the
            // small-tower case relies on the broken flag so its fade is applied only once.
            if (front.transform.localScale.x <= 0) //如果前景血量到0了（后面对应血条和角色大多数都只写了血量到0的情况）
            {
                // Clamps negative widths and drops the back bar at the same moment so no trailing
                // animation plays on death.
                Vector3 _front = new Vector3(0f, front.transform.localScale.y, front.transform.localScale.z); //把两个血条宽设为0
                front.transform.localScale = _front;
                back.transform.localScale = _front;
                if (master.tag == "Player") //判断是玩家控制的角色还是非玩家控制角色
                {
                    if (master.GetComponent<Data>().ID != 0) //非玩家控制角色的处理
                    {
                        CentralServer _centralServer = Camera.main.GetComponent<CameraControl>().centralServer
                            .GetComponent<CentralServer>();
                        // Walks backwards from the end so RemoveAt does not shift the entries
                        // still to be visited.
                        for (int i = _centralServer.gameObjectsList.Count - 1; i > 0; i--)
                        {
                            if (_centralServer.gameObjectsList[i].GetComponent<Data>().ID ==
                                master.GetComponent<Data>().ID)
                            {
                                _centralServer.gameObjectsList.RemoveAt(i);
                            }
                        }

                        Destroy(master, 0f);
                    }
                    else //玩家控制的角色
                    {
                        // The ID 0 unit is not destroyed: vitality and power pool are refilled,
                        // and UpdateDisplay then lifts the front width above zero so this branch
                        // does not repeat; movementStop freezes the unit.
                        master.GetComponent<Data>().abilitys.dynamic_vitality = master.GetComponent<Data>().abilitys
                            .max_vitality;
                        master.GetComponent<Data>().abilitys.dynamic_power_pool = master.GetComponent<Data>().abilitys
                            .max_power_pool;
                        UpdateDisplay();
                        master.GetComponent<Data>().movementStop = true;

                        Camera.main.transform.position = new Vector3(master.transform.position.x,
                            master.transform.position.y, Camera.main.transform.position.z); //强制页面跳转

                        CentralServer _centralServer = Camera.main.GetComponent<CameraControl>().centralServer
                            .GetComponent<CentralServer>();
                        // Refreshes the HUD and the PowerLine child bar so they show the refilled
                        // values.
                        _centralServer.playerUIBar.GetComponent<UIManager>().UpdatePlayerHP(master
                            .GetComponent<Data>()); //重设ui显示
                        _centralServer.playerUIBar.GetComponent<UIManager>().UpdatePlayerMP(master.GetComponent<Data>());
                        PowerBarControl _powerBar = master.transform.Find("PowerLine").GetComponent<PowerBarControl>();
                        _powerBar.UpdateDisplay();
                        _powerBar.UpdataUIHP(master.GetComponent<Data>());
                    }
                }
                else if (master.tag == "Soldier") //非玩家控制角色
                {
                    CentralServer _centralServer = Camera.main.GetComponent<CameraControl>().centralServer
                        .GetComponent<CentralServer>();
                    for (int i = _centralServer.gameObjectsList.Count - 1; i > 0; i--)
                    {
                        if (_centralServer.gameObjectsList[i].GetComponent<Data>().ID ==
                            master.GetComponent<Data>().ID)
                        {
                            _centralServer.gameObjectsList.RemoveAt(i);
                        }
                    }

                    Destroy(master, 0f);
                }
                else if (master.tag == "BlueDT" || master.tag == "RedDT") //防御塔处理
                {
                    int id = master.GetComponent<Data>().ID;
                    // IDs -7 and -12 take a separate path: losing -7 resets every tower in
                    // CentralServer.RedDT, losing -12 every tower in BlueDT, clearing broken,
                    // refilling vitality, redrawing the bar and re-tinting its Up sprite.
                    if (id == -7 || id == -12) //DT大防御塔处理
                    {
                        if (id == -7)
                        {
                            List<GameObject> _RedDT =
                                Camera.main.GetComponent<CameraControl>().centralServer.GetComponent<CentralServer>()
                                    .RedDT;
                            for (int i = 0; i < _RedDT.Count; i++)
                            {
                                Data _redDTData = _RedDT[i].GetComponent<Data>();
                                _redDTData.broken = false;
                                _redDTData.abilitys.dynamic_vitality = _redDTData.abilitys.max_vitality;
                                _RedDT[i].gameObject.transform.Find("HPLine").GetComponent<LIfeBarControl>()
                                    .UpdateDisplay();
                                _RedDT[i].gameObject.transform.Find("HPLine").Find("Up").GetComponent<SpriteRenderer>()
                                    .color = new Color(0.8f, 0, 1, 1);
                                // Adds back the 0.5 alpha that the small-tower branch subtracts
                                // when a tower breaks.
                                _RedDT[i].GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, 0.5f);
                            }

                            Camera.main.GetComponent<CameraControl>().UpdateDisTarget();
                        }
                        else
                        {
                            List<GameObject> _BlueDT =
                                Camera.main.GetComponent<CameraControl>().centralServer.GetComponent<CentralServer>()
                                    .BlueDT;
                            for (int i = 0; i < _BlueDT.Count; i++)
                            {
                                Data _blueDTData = _BlueDT[i].GetComponent<Data>();
                                _blueDTData.broken = false;
                                _blueDTData.abilitys.dynamic_vitality = _blueDTData.abilitys.max_vitality;
                                _BlueDT[i].gameObject.transform.Find("HPLine").GetComponent<LIfeBarControl>()
                                    .UpdateDisplay();
                                _BlueDT[i].gameObject.transform.Find("HPLine").Find("Up").GetComponent<SpriteRenderer>()
                                    .color = new Color(0.8f, 1, 0, 1);
                                _BlueDT[i].GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, 0.5f);
                            }
                        }
                    }
                    else //小防御塔正常处理
                    {
                        // broken guards the fade so a tower sitting at zero width loses 0.5 alpha
                        // once, not every frame; only RedDT towers also make the camera update its
                        // target.
                        if (!master.GetComponent<Data>().broken)
                        {
                            master.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 0.5f);
                            master.GetComponent<Data>().broken = true;
                            if (master.tag == "RedDT")
                            {
                                Camera.main.GetComponent<CameraControl>().UpdateDisTarget();
                            }
                        }
                    }
                }
            }
            else //如果前景血量不等0，进入逻辑，这里处理逻辑不是进入零值后的逻辑而是要进入零值的逻辑
            {
                if (front.transform.localScale.x < back.transform.localScale.x) //血条缓冲动画效果
                {
                    // The back bar shrinks at a rate proportional to the gap, giving an ease-out:
                    // with back 0.5 and front 0.3, _time is 0.06 and the back bar loses 0.6 ×
                    // deltaTime this frame, about 0.01 at 60 fps.
                    float _time = (back.transform.localScale.x - front.transform.localScale.x) *
                                 0.3f; //0.3越小动画非线性越低（数值来源：实验'A+B>C'）
                    // A gap at or under about 0.0167 (0.005 / 0.3) snaps the back bar to the front
                    // so the tail does not creep on indefinitely.
                    if (_time <= 0.005f) //当速度足够慢时，将直接缩小置最终大小
                    {
                        back.transform.localScale = front.transform.localScale;
                    }
                    else //当速度没有足够慢时进入逻辑处理
                    {
                        back.transform.localScale +=
                            new Vector3(-_time * Time.deltaTime * 10, 0f, 0f); //10越大则动画持续时间越短
                    }
                }
                else if (front.transform.localScale.x > back.transform.localScale.x)
                {
                    // Healing shows at once: the back bar jumps up to match instead of animating.
                    back.transform.localScale = front.transform.localScale; //如果前景变大，则直接把后景赋值给前景让他直接显示
                }
            }
        }
    }

    //重设血条宽
    public void UpdateDisplay()
    {
        // Sets only the front width; the back bar catches up in Update. Zero vitality gives zero
        // width, which the next Update treats as death.
        if (front && master)
        {
            front.transform.localScale = new Vector3(master.GetComponent<Data>().abilitys.dynamic_vitality * ratio,
                front.transform.localScale.y, front.transform.localScale.z);
        }
    }

    /// <summary>
    /// Forwards the given unit's Data to the HUD's HP display through CentralServer.
    /// </summary>
    public void UpdataUIHP(Data player)
    {
        Camera.main.GetComponent<CameraControl>().centralServer.GetComponent<CentralServer>().playerUIBar
            .GetComponent<UIManager>().UpdatePlayerHP(player);
    }

    //自动维护比例
    public void UpdateRatio()
    {
        // Needs calling after max_vitality changes, or full health no longer fills exactly
        // baseWidth; e.g. raising max from 500 to 600 with baseWidth 1 moves ratio from 0.002 to
        // about 0.00167.
        ratio = baseWidth / master.GetComponent<Data>().abilitys.max_vitality;
    }
}
