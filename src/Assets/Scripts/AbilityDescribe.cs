/*
 * Shows a tooltip panel beside a chosen ability icon, and for index 0 fills it with the player's
 * current life steal as rich text. Hidden simply deactivates the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilityDescribe : MonoBehaviour
{
    public GameObject[] icons; // 对应序号的技能文本
    public GameObject text;
    private Text txt;
    public CameraControl CameraControl;

    private void Awake()
    {
        txt = text.GetComponent<Text>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //绑定图标
    public void Show(int n)
    {
        // The offset is added in local space, so the panel lines up beside icon n only when both
        // use the same parent space.
        transform.localPosition = icons[n].transform.localPosition + new Vector3(69, -39, 0);

        // The panel is activated before txt is written because, if it started inactive, Awake
        // (which caches txt) first runs here.
        gameObject.SetActive(true);
        if (n == 0)
        {
            float i = CameraControl.playerData.abilitys.dynamic_life_steal;
            string helper = i.ToString();
            string s = "<color=#ff88ff><b>" + helper + "</b></color>";

            string s1 = "<color=#FFFFFF><b>生命偷取</b></color>";
            txt.text = "+(" + s + ")%" + s1;
        }


    }

    public void Hidden()
    {
        gameObject.SetActive(false);
    }

}
