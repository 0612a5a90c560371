/*
 * Heal-over-time buff. Starter binds it to a unit's Data, registers it and adds an icon in the
 * next free slot of the buff row. While duration remains, Update heals value every setTime
 * seconds, capped at max vitality, with a green floating number and a health bar refresh. Once the
 * duration runs out, the icon is destroyed, the remaining icons are packed left, and the buff
 * removes itself half a second later.
 */
using UnityEngine;

public class IncreaseVitality : MonoBehaviour
{
    public float value; //增值金额
    private GameObject master;
    private float times; //持续时间
    private float setTime;
    private float timer;
    private float setValue;
    private bool start;
    public GameObject icon;
    private GameObject useicon;
    private Data datas;
    private GameObject canvas;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (start)
        {
            if(times > 0)
            {
                // timer starts at 0, so the first heal lands on the first frame. For example,
                // times 3, setTime 1 and value 50 heal near 0, 1 and 2 seconds.
                if(timer <= 0)
                {
                    datas.abilitys.dynamic_vitality += value;

                    if (canvas)
                    {
                        canvas.GetComponent<TextControl>().CreateText(master, "+" + value.ToString(), Color.green);
                    }

                    // Clamping happens after the add, so the floating text shows the full value
                    // even when less was restored.
                    if (datas.abilitys.dynamic_vitality > datas.abilitys.max_vitality)
                    {
                        datas.abilitys.dynamic_vitality = datas.abilitys.max_vitality;
                    }

                    datas.hpBarData.UpdateDisplay();//更新血量
                    datas.hpBarData.UpdataUIHP(datas);
                    timer = setTime;
                }
                else
                {
                    timer -= Time.deltaTime;
                }

                times -= Time.deltaTime;
            }
            else
            {
                // This branch repeats every frame until the delayed Destroy below. Destroy takes
                // effect only after the current frame, so compaction on later frames sees this
                // icon as null.
                if (useicon)
                {
                    Destroy(useicon, 0);
                }

                if (datas.uIManager.bufficons.Count > 0)
                {
                    bool b = false;

                    float x1 = datas.uIManager.bufficon1.transform.position.x;
                    float x2 = datas.uIManager.bufficon2.transform.position.x;

                    float d = x2 - x1;

                    for (int i = 0; i < datas.uIManager.bufficons.Count; i++)
                    {
                        // Nulls are removed in place and the same index is checked again. After
                        // the first removal, each later icon moves to the slot for its new index,
                        // so [A, null, C] becomes [A, C] with C at x1 + d.
                        while(i < datas.uIManager.bufficons.Count && datas.uIManager.bufficons[i] == null)
                        {
                            datas.uIManager.bufficons.RemoveAt(i);
                            b = true;
                        }

                        if(b && i < datas.uIManager.bufficons.Count)
                        {
                            datas.uIManager.bufficons[i].transform.position = new Vector3(x1 + i * d, datas.uIManager.bufficons[i].transform.position.y, 0);
                        }
                    }
                   
                }

                Destroy(gameObject, 0.5f);
            }
        }
    }

    public void Starter(GameObject master, float times, float setTime, float setValue, Transform tf, GameObject canvas = null)
    {
        this.master = master;
        this.times = times;
        this.setTime = setTime;
        this.setValue = setValue;
        this.value = setValue;
        this.canvas = canvas;
        datas = master.GetComponent<Data>();
        datas.VitalityBuff.Add(gameObject);

        useicon = Instantiate(icon, Vector3.zero, Quaternion.identity);
        useicon.transform.SetParent(tf);
        float x1 = datas.uIManager.bufficon1.transform.position.x;
        float x2 = datas.uIManager.bufficon2.transform.position.x;
        float y = datas.uIManager.bufficon1.transform.position.y;
        float d = x2 - x1;
        // Spacing d is the x gap between the two reference icons, and the new icon takes the slot
        // equal to the current count.
        useicon.transform.position = new Vector3(x1 + datas.uIManager.bufficons.Count * d, y, 0);
        useicon.transform.localScale = datas.uIManager.bufficon1.transform.localScale;
        datas.uIManager.bufficons.Add(useicon);
        start = true;
    }
}
