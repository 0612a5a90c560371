/*
 * Shows on this Image the sprite of the dropdown's selected option: option 0 at Start, and the
 * current value on each UpdateImage call.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchImage : MonoBehaviour
{
    public GameObject dropdown;

    // Start is called before the first frame update
    void Start()
    {
        this.gameObject.GetComponent<Image>().sprite = dropdown.GetComponent<Dropdown>().options[0].image;
    }

    public void UpdateImage()
    {
        int num = dropdown.GetComponent<Dropdown>().value;
        this.gameObject.GetComponent<Image>().sprite = dropdown.GetComponent<Dropdown>().options[num].image;
    }
}
