/*
 * Escape opens a console input panel: it turns the background black, shows the input and sets
 * sever.isInput. A second Escape closes it through EndEnter, and the text it returns is logged.
 */
using UnityEngine;
using UnityEngine.UI;

public class CmdControl : MonoBehaviour
{
    public GameObject inputText;
    private bool isOn; //是否打开
    public CentralServer sever; //中央服务器
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isOn)
            {
                Debug.Log(EndEnter());
            }
            else
            {
                GetComponent<Image>().color = Color.black;
                inputText.SetActive(true);
                isOn = true;
                sever.isInput = true;
            }
        }
    }


    public string EndEnter()
    {
        // The text is read before it is cleared. EndEnter also makes the background transparent
        // and clears sever.isInput, keeping both in step with isOn.
        string s = inputText.transform.Find("Text").GetComponent<Text>().text;
        inputText.transform.Find("Text").GetComponent<Text>().text = "";
        GetComponent<Image>().color = new Color(0, 0, 0, 0);
        inputText.SetActive(false);
        isOn = false;
        sever.isInput = false;

        return s;
    }

}
