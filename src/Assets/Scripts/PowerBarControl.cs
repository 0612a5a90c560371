/*
 * Drives a unit's power bar from its Data. UpdateDisplay sets the front bar's width from the
 * current power pool, and Update lets the back bar trail behind when the front shrinks and snap up
 * when it grows.
 */
using UnityEngine;

public class PowerBarControl : MonoBehaviour
{
    private float ratio; //设置比例
    private GameObject master;
    public GameObject front;
    public GameObject back;
    private float baseWidth;


    // Start is called before the first frame update
    void Start()
    {
        master = transform.parent.gameObject;

        if (master.tag == "Player" || master.tag == "Soldier" || master.tag == "BlueDT" || master.tag == "RedDT")
        {
            baseWidth = front.transform.localScale.x;
            // Only the four listed tags get a ratio; for other parents ratio stays 0, and
            // UpdateDisplay collapses the front bar. Example: width 1 and max pool 200 give 0.005
            // per point, so 100 power draws a width of 0.5.
            ratio = baseWidth / master.GetComponent<Data>().abilitys.max_power_pool;
        }
    }

    // Update is called once per frame
    void Update()
    {
     

        if(front && back && master)
        {

            // An empty bar snaps the back to zero as well, skipping the trailing effect.
            if(front.transform.localScale.x <= 0)
            {
                front.transform.localScale = new Vector3(0, front.transform.localScale.y, front.transform.localScale.z);
                back.transform.localScale = front.transform.localScale;
            }
            else
            {
                if (front.transform.localScale.x < back.transform.localScale.x)
                {
                    // Each frame the back closes 30% of the gap, scaled by deltaTime*10. It snaps
                    // once 30% of the gap is 0.005 or less, which is a gap of about 0.0167.
                    float size = (back.transform.localScale.x - front.transform.localScale.x) * 0.3f;
                    if (size <= 0.005f)
                    {
                        back.transform.localScale = front.transform.localScale;
                    }
                    else
                    {
                        back.transform.localScale += new Vector3(-size * Time.deltaTime * 10, 0, 0);
                    }
                }
                else if (front.transform.localScale.x > back.transform.localScale.x)
                {
                    back.transform.localScale = front.transform.localScale;
                }
            }
        }
    }

    public void UpdateDisplay()
    {
        if (front && master)
        {
            front.transform.localScale = new Vector3(master.GetComponent<Data>().abilitys.dynamic_power_pool * ratio, front.transform.localScale.y, front.transform.localScale.z);
        }
    }

    public void UpdataUIHP(Data player)
    {
        Camera.main.GetComponent<CameraControl>().centralServer.GetComponent<CentralServer>().playerUIBar.GetComponent<UIManager>().UpdatePlayerMP(player); //同步血条数据
    }

    public void UpdateRatio()
    {
        // Call this after max_power_pool changes; otherwise the bar keeps the old scale.
        ratio = baseWidth / master.GetComponent<Data>().abilitys.max_power_pool;
    }
}
