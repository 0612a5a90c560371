/*
 * Cooldown overlay: Starter sets the remaining time, and Update counts it down, shows it as text
 * and fades the image until the object destroys itself at zero.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 技能冷却脚本
/// </summary>
public class CoolingIcon : MonoBehaviour
{
    public Text texts; // 冷却数字文本
    public float setTime; //设置冷却时间
    public float raito; //冷却值

    public bool start;//开启状态
    public int id; //编号标识


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(start && setTime > 0)
        {
            setTime -= Time.deltaTime;

            if(setTime <= 0)
            {
                Destroy(gameObject, 0);
                return;
            }

            // At 10 seconds or more the text shows whole seconds, below that two decimals; for
            // example, 12.7 shows "12" and 3.456 shows "3.46".
            if(setTime >= 10)
            {
                texts.text = Mathf.FloorToInt(setTime).ToString();
            }
            else
            {
                texts.text = setTime.ToString("0.00");
            }

            Image img = transform.GetComponent<Image>();

            // raito is 1/setTime, so alpha drops by 1 over the whole countdown, and an icon
            // starting at alpha 1 ends near 0.
            img.color = img.color - new Color(0, 0, 0, raito * Time.deltaTime);
        }
    }

    public void Starter(float setTime,int id, bool setscale = false)
    {
        start = true;
        this.setTime = setTime;
        // With setTime of 0 or less, Update never counts down, so the icon stays as it is.
        raito = 1 / setTime;
        this.id = id;

        if (setscale)
        {
            GameObject owner = GameObject.Find("PlayerUI");

            if (owner)
            {
                texts.transform.localScale *= owner.transform.localScale.x;
            }
        }
    }
}
