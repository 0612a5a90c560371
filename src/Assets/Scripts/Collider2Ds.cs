/*
 * Spawns a chain of circle copies. Each instance instantiates one copy at its position plus v3,
 * either on its first trigger contact or on its second Update. It hands the copy its own counds
 * minus one, so a starting value of 3 gives at most three further copies.
 */
using UnityEngine;

public class Collider2Ds : MonoBehaviour
{
    public int counds;
    private bool ones;
    public Vector3 v3;
    public GameObject circle;
    private bool nd2;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // nd2 becomes true only after the first Update, and ones makes each instance spawn at most
        // once, whichever path fires first.
        if(nd2 && !ones)
        {
            ones = true;
            if (counds > 0)
            {
                GameObject Csl = Instantiate(circle, transform.position + v3, Quaternion.identity);
                counds--;
                Debug.Log("--");
                Csl.GetComponent<Collider2Ds>().counds = counds;
            }
        }

        nd2 = true;
    }
     
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!ones)
        {
            ones = true;
            if (counds > 0)
            {
                GameObject Csl = Instantiate(circle, transform.position + v3, Quaternion.identity);
                counds--;
                Csl.GetComponent<Collider2Ds>().counds = counds;
            }
        }
    }

    
}
