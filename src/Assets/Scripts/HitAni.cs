using UnityEngine;

public class HitAni : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Alpha falls one unit per second while scale grows at the same rate. The object destroys
        // itself once alpha is no longer above 0.
        if (this.GetComponent<SpriteRenderer>().color.a > 0)
        {
            this.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, Time.deltaTime * 1);
            this.transform.localScale += new Vector3(Time.deltaTime, Time.deltaTime, 0);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
