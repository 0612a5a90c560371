using UnityEngine;
using UnityEngine.UI;

public class BuffsControl : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Each channel is 0 to 0.99 in steps of 0.01, because the int Range upper bound is
        // exclusive.
        Color c = new Color(Random.Range(0, 100) * 0.01f, Random.Range(0, 100) * 0.01f, Random.Range(0, 100) * 0.01f);
        GetComponent<Image>().color = c;
    }
}
